/*
 * Expedition battle cell kinds: worker or enemy start, empty, obstacle, bench.
 */
namespace Game
{
	public enum ExpeditionBattleTileType
	{
		workerStart, empty, obstacle, enemyStart, bench
	}
}
