/*
 * Named integer ranks for job categories, running from none (0) through min (1) to max (7).
 * Several names share a value, so ranks compare only by number, not by category.
 */
namespace Game
{
	public class WorkerJobImportance
	{
		public const int none = 0;
		public const int area_normal = 1, forge_normal = 1;
		public const int area_low = 2, forge_low = 2, defense_normal = 2, workOnTile_fourth = 2;
		public const int area_veryLow = 3, forge_veryLow = 3, workOnTile_third = 3, use_resource_fourth = 3;
		public const int area_empty = 4, defense_low = 4, workOnTile_second = 4, use_resource_third = 4;
		public const int onWatch = 5, forge_empty = 5, use_resource_second = 5;
		public const int defense_veryLow = 6, workOnTile_first = 6, boosted = 6;
		public const int defense_empty = 7, use_resource_first = 7;
		public const int min = area_normal;
		public const int max = defense_empty;
	}
}
