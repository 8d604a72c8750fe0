using System.Collections.Generic;
using UnityEngine;
namespace Game
{
	public class StructureResourceContainerGroup : MonoBehaviour
	{
		public ResourceSpec resourceSpec;
		public List<StructureResourceContainer> containers;
		public void Init(Structure structure) { throw new System.NotImplementedException(); }
		public void ChangeResourceSpec(ResourceSpec spec, bool force = false) { throw new System.NotImplementedException(); }
		public void ClearResources() { throw new System.NotImplementedException(); }
		public int GetFilledCount() { throw new System.NotImplementedException(); }
		public void UpdateImportance() { throw new System.NotImplementedException(); }
	}
}
