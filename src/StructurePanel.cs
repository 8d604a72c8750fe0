/*
 * Shared base for structure panels, handling rune slot refresh and boosting; subclasses supply the
 * selected structure and how to hide.
 */
using UnityEngine;

namespace Game
{
	public abstract class StructurePanel : MonoBehaviour
	{
		LevelHub Hub { get { return BaseSingleton<LevelHub>.Instance; } }

		[Header("RunesGroup")]
		[SerializeField] protected RuneSlotPanel runeSlotPanel;

		public void RuneChanged()
		{
			runeSlotPanel.HidePanels();
			FillRunes();
		}

		public void FillRunes()
		{
			runeSlotPanel.UpdatePanel();
		}

		/// <summary>
		/// Boosts the selected structure, flags idle workers for update and closes the panel; does
		/// nothing without a selection.
		/// </summary>
		public void Boost()
		{
			var structure = GetSelectedStructure();

			if (structure != null)
			{
				structure.Boost(true, false);
				Hub.UpdateQueue.idleWorkers = true;
				HidePanel();
			}
		}

		public abstract Structure GetSelectedStructure();
		public abstract void HidePanel();
	}
}
