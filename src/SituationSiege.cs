/*
 * A cave siege that spawns sieger units one by one at the cave's siege spawn and gives them
 * elemental types in turn. The first unit spawns on the first update. Spawning stops early when
 * the reactor is badly damaged. The siege ends when nothing is pending and no spawned unit is
 * alive. Difficulty and count come from averaged discovery times and the sieger difficulty factor.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game {
	[System.Serializable]
	public class SituationSiege : SituationBase {
		private float spawnTime = 0;
		private List<UnitSpec> toSpawn;
		private List<Unit> spawned;
		private BaseRandomizer elementRandomizer;



		private LevelHub Hub {
			get { return BaseSingleton<LevelHub>.Instance; }
		}

		public override void StartSituation(SituationSpec situationSpec) {
			this.situationSpec = situationSpec;
			spawnTime = 0;

			float result = (cave.data.discoveredTime + Hub.cavesLogic.GetOldestDiscoveryTime(false, false, true)) * 0.5f / situationSpec.difficultyLapse;
			float difficulty = situationSpec.difficulty.GetLerp(result) * Hub.configLevel.difficultyParams.sieger_difficultyFactor.Get();
			int quantity = situationSpec.unit_quantity.GetLerp(result);
			toSpawn = GetBestSiegerCombination(difficulty, quantity);
			spawned = new List<Unit>();

			elementRandomizer = new BaseRandomizer(Hub.configRegionPack.sieger_elementalTypes.Count);

			cave.checkOnSiege = true;
			base.StartSituation(situationSpec);
		}
		protected override void UpdateSituation() {
			if (toSpawn != null && toSpawn.Count > 0) {
				// Below a quarter of max health, pending units are dropped; with a max of 200, a
				// health of 49 stops spawning. HasEnded then waits only on units already spawned.
				if (cave.data.reactor != null && cave.data.reactor.health < cave.data.reactor.GetMaxHealth() * 0.25f) {
					toSpawn.Clear();
					return;
				}

				spawnTime -= Hub.DeltaTime;
				if (spawnTime <= 0) {
					spawnTime = situationSpec.unit_timeBetween.GetRandom();

					Vector2 spawnPos = cave.data.siegeSpawn.transform.position;
					// Each unit takes the next elemental type index from elementRandomizer, which
					// was sized to the elemental type list at start.
					ElementalTypeSpec elementalType = Hub.configRegionPack.sieger_elementalTypes[elementRandomizer.GetRoundRobin()];
					Unit unit = Hub.unitsLogic.SpawnUnit(cave, toSpawn[0], elementalType, spawnPos);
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
				for (int i = spawned.Count - 1; i >= 0; i--) {
					if (spawned[i] != null && spawned[i].data.health > 0) {
						return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Makes 100 tries and keeps the one whose summed difficulty is closest to the target, as
		/// the heist does.
		/// </summary>
		private List<UnitSpec> GetBestSiegerCombination(float difficulty, int quantity) {
			List<UnitSpec> toReturn = null;
			float result = 0;

			// Spec indices come from this one randomizer, created once per call and shared by all
			// 100 tries, so its state carries from one try to the next.
			BaseRandomizer randomizer = new BaseRandomizer(Hub.configRegionPack.sieger_specs.Count);

			for (int i = 0; i < 100; i++) {
				float _result = 0;
				List<UnitSpec> _toReturn = new List<UnitSpec>();
				for (int a = 0; a < quantity; a++) {
					UnitSpec unitSpec = Hub.configRegionPack.sieger_specs[randomizer.GetRoundRobin()];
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
