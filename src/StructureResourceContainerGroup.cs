using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// A structure's set of containers that hold one resource, as an input or an output.
	/// </summary>
	public class StructureResourceContainerGroup : MonoBehaviour
	{
		public ResourceSpec resourceSpec;
		public List<StructureResourceContainer> containers;

		private Structure structure;

		private LevelHub Hub { get { return BaseSingleton<LevelHub>.Instance; } }


		public void Init(Structure structure)
		{
			this.structure = structure;

			foreach(StructureResourceContainer container in containers)
			{
				container.Init(structure.cave, this);
			}
		}

		/// <summary>
		/// Containers holding another resource are emptied; with force every container is.
		/// </summary>
		public void ChangeResourceSpec(ResourceSpec resourceSpec, bool force = false)
		{
			this.resourceSpec = resourceSpec;

			foreach(StructureResourceContainer container in containers)
			{
				if(force || !container.HasResource(resourceSpec))
					container.ClearResource();
			}
			UpdateImportance();
		}

		public void ClearResources()
		{
			foreach(StructureResourceContainer container in containers)
			{
				container.ClearResource();
			}
		}

		public int GetFilledCount()
		{
			int result = 0;
			foreach(StructureResourceContainer container in containers)
			{
				if(container.HasResource(resourceSpec))
					result++;
			}
			return result;
		}

		/// <summary>
		/// Same scale as Area.UpdateImportance: boost beats watch, which beats fill level.
		/// </summary>
		public void UpdateImportance()
		{
			int importance = 0;//0-NONE, 1-MIN, 2-LOW, 3-MID, 4-MAX, 5-WATCH, 6-BOOST

			if(resourceSpec != null && containers.Count > 0)
			{
				if(structure.boostedTime > 0 || Hub.resourceLogic.IsBoosted(resourceSpec))
				{
					importance = 6;
				}
				else if(Hub.resourceLogic.IsOnWatch(resourceSpec))
				{
					importance = 5;
				}
				else
				{
					float amount = 0;
					foreach(StructureResourceContainer container in containers)
					{
						if(container.HasResource(resourceSpec) || container.claimed)
							amount++;
					}
					amount /= containers.Count;
					importance = amount == 0 ? 4 : amount <= resourceSpec.lowThreshold / 2f ? 3 : amount <= resourceSpec.lowThreshold ? 2 : 1;
				}
			}

			foreach(StructureResourceContainer container in containers)
			{
				container.importance = importance;
			}
		}
	}
}
