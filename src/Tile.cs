using System.Collections.Generic;
using UnityEngine;
namespace Game
{
	public class Tile : MonoBehaviour
	{
		public TileData data = new TileData();
		public TileResourceContainer container;
		public void Init(Cave cave, int x, int y, TileType type) { throw new System.NotImplementedException(); }
		public void UpdateTile() { throw new System.NotImplementedException(); }
		public void UpdateSideTiles() { throw new System.NotImplementedException(); }
		public void UpdateResource() { throw new System.NotImplementedException(); }
		public List<Tile> GetSideTiles() { throw new System.NotImplementedException(); }
		public int GetCloseToWallsCount() { throw new System.NotImplementedException(); }
		public bool IsBlocked() { throw new System.NotImplementedException(); }
		public bool IsWall() { throw new System.NotImplementedException(); }
		public bool IsEditable() { throw new System.NotImplementedException(); }
		public bool IsLightConductor() { throw new System.NotImplementedException(); }
		public bool CanBeOnArea() { throw new System.NotImplementedException(); }
		public void AddToConstructionList() { throw new System.NotImplementedException(); }
		public void BuildWall() { throw new System.NotImplementedException(); }
		public void DestroyWall() { throw new System.NotImplementedException(); }
		public void StartLava(int maxExpands) { throw new System.NotImplementedException(); }
		public void Press(bool doublePress) { throw new System.NotImplementedException(); }
		public void SetGamepadImmediate() { throw new System.NotImplementedException(); }
	}
}
