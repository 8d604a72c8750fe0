/*
 * Value type that places a TiledTileType at integer grid coordinates.
 */
namespace Game
{
	public struct StructureTile
	{
		public int x;
		public int y;
		public TiledTileType type;
	}
}
