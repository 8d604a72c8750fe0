/*
 * Integer easy/normal/hard triple chosen by StateManager's difficulty. Get widens the chosen int
 * to float, and normal is the fallback.
 */
using UnityEngine;

namespace Game
{
	[System.Serializable]
	public class DifficultyValueInt
	{
		public int easy = default;
		public int normal = default;
		public int hard = default;

		public float Get()
		{
			RegionDifficulty difficulty = BasePersistentSingleton<StateManager>.Instance.difficulty;
			return difficulty == RegionDifficulty.EASY ? easy : (difficulty == RegionDifficulty.HARD ? hard : normal);
		}
	}
}
