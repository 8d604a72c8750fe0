using System.Collections.Generic;
using UnityEngine;
namespace Game
{
	public class Worker : MonoBehaviour
	{
		public WorkerData data = new WorkerData();
		public void Init() { throw new System.NotImplementedException(); }
		public void SetRenderersOrder(int order) { throw new System.NotImplementedException(); }
		public void Work() { throw new System.NotImplementedException(); }
		public void UpdateSprite() { throw new System.NotImplementedException(); }
		public void ClearTarget() { throw new System.NotImplementedException(); }
		public void ClearFinalTarget() { throw new System.NotImplementedException(); }
		public void SetAction(WorkerAction action, ResourceSpec resourceSpec) { throw new System.NotImplementedException(); }
		public Tile GetClosestTile(Vector3 fromPos, List<Tile> tiles, bool allowClaimed, bool flag = false) { throw new System.NotImplementedException(); }
		public ResourceContainer GetClosestContainer(Vector3 fromPos, List<ResourceContainer> containers, bool allowClaimed, bool flag, int importance) { throw new System.NotImplementedException(); }
		public float GetDistanceToPos(Vector3 fromPos, Cave cave, Vector3 toPos) { throw new System.NotImplementedException(); }
	}
}
