/*
 * Resource container owned by a structure. It shows its state through a single sprite icon and
 * tells its group to recalculate importance whenever it updates.
 */
using UnityEngine;

namespace Game
{
	[System.Serializable]
	public class StructureResourceContainer : ResourceContainer
	{
		private Color normalColor = Color.white;
		private Color claimedResourceColor = new Color(1, 1, 1, 0.8f);
		private Color claimedAreaColor = new Color(1, 1, 1, 0.1f);

		public StructureResourceContainerGroup group;

		[SerializeField] private SpriteRenderer resourceIcon;
		
		private LevelHub Hub { get { return BaseSingleton<LevelHub>.Instance; } }


		/// <summary>
		/// Runs the base Init and then stores the group, which UpdateContainer later relies on.
		/// </summary>
		public void Init(Cave cave, StructureResourceContainerGroup group)
		{
			Init(cave);
			this.group = group;
		}

		public void UpdateRotation()
		{
			this.resourceIcon.transform.SetRotationZ(0, false);
		}


		/// <summary>
		/// The icon has three states: a held resource shows its icon at 0.8 alpha if claimed; an
		/// empty but claimed slot shows the group's resource icon at 0.1 alpha; otherwise the icon
		/// is cleared. It then flags a resource refresh on the hub and updates the group's
		/// importance.
		/// </summary>
		public override void UpdateContainer()
		{
			if(HasAnyResource())
			{
				resourceIcon.sprite = resourceSpec.icon;
				resourceIcon.color = claimed ? claimedResourceColor : normalColor;
			}
			else if(claimed && group != null && group.resourceSpec != null)
			{
				resourceIcon.sprite = group.resourceSpec.icon;
				resourceIcon.color = claimedAreaColor;
			}
			else
			{
				resourceIcon.sprite = null;
			}
			Hub.UpdateQueue.resources = true;

			group.UpdateImportance();
		}

	}
}
