/*
 * A cave raid that spawns robber units one at a time and ends when none are left to spawn and none
 * are alive. Starting it turns the cave's discovery time into a lerp factor. That factor scales
 * difficulty and unit count, which then pick a robber combination. Updates spawn each unit at a
 * random heist spawn point with the forest element type.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game {
	[System.Serializable]
	public class SituationHeist : SituationBase {
		private float spawnTime = 0;
		private List<UnitSpec> toSpawn;
		private List<Unit> spawned;



		private LevelHub Hub {
			get { return BaseSingleton<LevelHub>.Instance; }
		}

		public override void StartSituation(SituationSpec situationSpec) {
			this.situationSpec = situationSpec;
			spawnTime = 0;

			// Averages this cave's discovery time with the oldest discovery time, then divides by
			// difficultyLapse. For example, 100 and 300 with a lapse of 400 give 0.5.
			float result = (cave.data.discoveredTime + Hub.cavesLogic.GetOldestDiscoveryTime(false, true, false)) * 0.5f / situationSpec.difficultyLapse;
			float difficulty = situationSpec.difficulty.GetLerp(result) * Hub.configLevel.difficultyParams.robber_difficultyFactor.Get();
			int quantity = situationSpec.unit_quantity.GetLerp(result);
			toSpawn = GetBestRobberCombination(difficulty, quantity);
			spawned = new List<Unit>();

			base.StartSituation(situationSpec);
		}
		protected override void UpdateSituation() {
			if (toSpawn != null && toSpawn.Count > 0) {
				spawnTime -= Hub.DeltaTime;
				// spawnTime starts at 0, so the first robber appears on the first update. Later
				// robbers wait a random unit_timeBetween.
				if (spawnTime <= 0) {
					spawnTime = situationSpec.unit_timeBetween.GetRandom();

					Vector2 spawnPos = cave.heistSpawnPos.GetRandomElement().transform.position;
					Unit unit = Hub.unitsLogic.SpawnUnit(cave, toSpawn[0], Hub.elementalTypeSpecs.forest, spawnPos);
					toSpawn.Remove(toSpawn[0]);
					spawned.Add(unit);
				}
			}
		}
		protected override bool HasEnded() {
			if (toSpawn != null && toSpawn.Count > 0) {
				return false;
			}

			if (spawned != null) {
				// Null entries and units with zero health count as finished.
				for (int i = spawned.Count - 1; i >= 0; i--) {
					if (spawned[i] != null && spawned[i].data.health > 0) {
						return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Makes 100 random tries, each drawing quantity robber specs, and keeps the try whose
		/// summed difficulty is closest to the target. On a tie the earlier try stays. Null specs
		/// are skipped, so a try can be shorter than quantity, and a quantity of 0 returns an empty
		/// list.
		/// </summary>
		private List<UnitSpec> GetBestRobberCombination(float difficulty, int quantity) {
			List<UnitSpec> toReturn = null;
			float result = 0;

			for (int i = 0; i < 100; i++) {
				float _result = 0;
				List<UnitSpec> _toReturn = new List<UnitSpec>();
				for (int a = 0; a < quantity; a++) {
					UnitSpec unitSpec = Hub.configRegionPack.robber_specs.GetRandomElement();
					if (unitSpec != null) {
						_toReturn.Add(unitSpec);
						_result += unitSpec.difficulty;
					}
				}

				float _abs = Mathf.Abs(_result - difficulty);
				if (toReturn == null || _abs < result) {
					toReturn = _toReturn;
					result = _abs;
				}
			}

			return toReturn;
		}
	}
}
