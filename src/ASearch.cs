/*
 * Per-tile pathfinding state: wall and visited flags, a parent tile link, and g/h costs summed by
 * FCost. Init resets all five fields.
 */
namespace Game
{
	public class ASearch
	{
		public bool wall = false;
		public bool visited = false;
		public ExpeditionBattleTile parent = null;

		public int gCost = 0;
		public int hCost = 0;
		public int FCost { get { return gCost + hCost; } }

		public void Init()
        {
			wall = false;
			visited = false;
			gCost = 0;
			hCost = 0;
			parent = null;
		}
	}
}
