/*
 * Serializable easy/normal/hard float triple. Get returns the value for StateManager's current
 * difficulty, with normal as the fallback for any other value.
 */
using UnityEngine;

namespace Game
{
	[System.Serializable]
	public class DifficultyValue
	{
		public float easy = default;
		public float normal = default;
		public float hard = default;

		public float Get()
        {
			RegionDifficulty difficulty = BasePersistentSingleton<StateManager>.Instance.difficulty;
			return difficulty == RegionDifficulty.EASY ? easy : (difficulty == RegionDifficulty.HARD ? hard : normal);
		}
	}
}
