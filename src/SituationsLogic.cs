/*
 * Runs level situations each frame while the game is started. It updates the active situations and
 * counts down calm time when none are active. It then advances per-cave and global timers, and
 * starts a heist, siege, lava or tremor when a timer reaches zero. Each new situation sets the
 * shared calm time. Timers only advance while CanPassTime is true, so a fresh situation pauses
 * them until its calm time has run out.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game {
	public class SituationsLogic : MonoBehaviour {
		[HideInInspector]
		public List<SituationBase> currentSituations = new List<SituationBase>();

		private LevelHub Hub {
			get { return BaseSingleton<LevelHub>.Instance; }
		}

		/// <summary>
		/// Timers advance only when no calm time is left and no assault is running.
		/// </summary>
		private bool CanPassTime {
			get { return Hub.State.calmTime <= 0 && !Hub.unitsLogic.IsOnAssault(); }
		}



		/// <summary>
		/// Sets the global tremor countdown to the tremor spec's first delay.
		/// </summary>
		public void Init() {
			Hub.State.tremorTime = Hub.situationSpecs.tremor.waitForFirst;
		}

		private void Update() {
			if (Hub.State.gameStarted) {
				if (currentSituations.Count > 0) {
					// Iterates backwards because UpdateState can remove the current situation from
					// this list.
					for (int i = currentSituations.Count - 1; i >= 0; i--) {
						currentSituations[i].UpdateState();
					}
				}
				else {
					// Calm time counts down only while no situation is active, so a long situation
					// extends the quiet period after it.
					if (Hub.State.calmTime > 0 && !Hub.unitsLogic.IsOnAssault()) {
						Hub.State.calmTime -= Hub.DeltaTime;
					}
				}

				GenerateSituations();
			}
		}

		public void InitCaveSituationValues(Cave cave, bool demolish) {
			// Demolishing halves the discovery time, so 600 becomes 300. Otherwise it resets to 0.
			// This lowers later difficulty and affects when waitForFirst is passed.
			cave.data.discoveredTime = demolish ? cave.data.discoveredTime / 2 : 0;

			cave.data.nextHeistTime = Hub.situationSpecs.heist.timeBetween.GetRandom();
			cave.data.nextMiniHeistTime = Hub.situationSpecs.miniHeist.timeBetween.GetRandom();
			cave.data.nextSiegeTime = Hub.situationSpecs.siege.timeBetween.GetRandom();
			cave.data.nextMiniSiegeTime = Hub.situationSpecs.miniSiege.timeBetween.GetRandom();
			cave.data.nextLavaTime = Hub.situationSpecs.lava.timeBetween.GetRandom();
		}



		public void AddSituation(SituationBase situation) {
			currentSituations.Add(situation);
		}
		public void RemoveSituation(SituationBase situation) {
			currentSituations.Remove(situation);
		}

		private void GenerateSituations() {
			///TREMOR
			if (CanPassTime && Hub.State.allowTremors) {
				Hub.State.tremorTime -= Hub.DeltaTime;
			}
			// This check sits outside the CanPassTime gate, so a tremorTime already at 0 fires
			// even while timers are paused.
			if (Hub.State.tremorTime <= 0) {
				Hub.State.tremorTime = Hub.situationSpecs.tremor.timeBetween.GetRandom();
				SituationTremor tremor = new SituationTremor();

				tremor.StartSituation(Hub.situationSpecs.tremor);
				AddSituation(tremor);
				Hub.State.calmTime = tremor.situationSpec.calmTime;
			}

			///CAVE SITUATIONS
			List<Cave> caves = Hub.cavesLogic.GetExploredCaves(true);
			for (int i = 0; i < caves.Count; i++) {
				Cave cave = caves[i];
				if (cave.CanBuild() && cave.data.caveEntered) {
					// A cave with nothing built gets a delta of 0, so its timers freeze.
					float deltaTime = cave.data.hasBuilt ? Hub.DeltaTime : 0;

					///Heist
					if (cave.caveSpec.hasHeist) {
						if (CanPassTime && Hub.State.allowHeists && cave.data.hasBuilt) {
							// The first event is gated on how long the cave has been discovered,
							// not on the countdown itself.
							if (cave.data.discoveredTime > Hub.situationSpecs.heist.waitForFirst) {
								cave.data.nextHeistTime -= deltaTime;
								cave.data.nextMiniHeistTime -= deltaTime;
							}
						}

						// Because of the else-if, a full heist and a mini heist never start for
						// the same cave in one frame. A mini timer at 0 or below fires on a later
						// frame. Heist, siege and lava can still all start in one frame, and the
						// last one sets calmTime.
						if (cave.data.nextHeistTime <= 0) {
							cave.data.nextHeistTime = Hub.situationSpecs.heist.timeBetween.GetRandom();
							SituationHeist heist = new SituationHeist();
							heist.cave = cave;

							heist.StartSituation(Hub.situationSpecs.heist);
							AddSituation(heist);
							Hub.State.calmTime = heist.situationSpec.calmTime;
						}
						else if (cave.data.nextMiniHeistTime <= 0) {
							cave.data.nextMiniHeistTime = Hub.situationSpecs.miniHeist.timeBetween.GetRandom();
							SituationHeist miniHeist = new SituationHeist();
							miniHeist.cave = cave;

							miniHeist.StartSituation(Hub.situationSpecs.miniHeist);
							AddSituation(miniHeist);
							Hub.State.calmTime = miniHeist.situationSpec.calmTime;
						}
					}

					///Siege
					if (cave.caveSpec.hasSiege && cave.caveSpec.hasFriendlyReactor) {
						if (CanPassTime && Hub.State.allowSiegers && cave.data.hasBuilt) {
							if (cave.data.discoveredTime > Hub.situationSpecs.siege.waitForFirst) {
								cave.data.nextSiegeTime -= deltaTime;
								cave.data.nextMiniSiegeTime -= deltaTime;
							}
						}

						if (cave.data.nextSiegeTime <= 0) {
							cave.data.nextSiegeTime = Hub.situationSpecs.siege.timeBetween.GetRandom();
							SituationSiege siege = new SituationSiege();
							siege.cave = cave;

							siege.StartSituation(Hub.situationSpecs.siege);
							AddSituation(siege);
							Hub.State.calmTime = siege.situationSpec.calmTime;
						}
						else if (cave.data.nextMiniSiegeTime <= 0) {
							cave.data.nextMiniSiegeTime = Hub.situationSpecs.miniSiege.timeBetween.GetRandom();
							SituationSiege miniSiege = new SituationSiege();
							miniSiege.cave = cave;

							miniSiege.StartSituation(Hub.situationSpecs.miniSiege);
							AddSituation(miniSiege);
							Hub.State.calmTime = miniSiege.situationSpec.calmTime;
						}
					}

					///Lava
					if (cave.caveSpec.hasLava) {
						if (CanPassTime && cave.data.discoveredTime > Hub.situationSpecs.lava.waitForFirst && Hub.State.allowFires && cave.data.hasBuilt) {
							cave.data.nextLavaTime -= deltaTime;
						}

						if (cave.data.nextLavaTime <= 0) {
							cave.data.nextLavaTime = Hub.situationSpecs.lava.timeBetween.GetRandom();
							SituationLavaFlow lavaFlow = new SituationLavaFlow();
							lavaFlow.cave = cave;

							lavaFlow.StartSituation(Hub.situationSpecs.lava);
							AddSituation(lavaFlow);
							Hub.State.calmTime = lavaFlow.situationSpec.calmTime;
						}
					}
				}
			}
		}



		/// <summary>
		/// Matches on the spec reference, so heist and miniHeist are told apart even though both
		/// use SituationHeist.
		/// </summary>
		public bool IsUnderSituation(SituationSpec situationSpec) {
			foreach (SituationBase item in currentSituations) {
				if (item.situationSpec == situationSpec) {
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Same as above, but the situation must also belong to the given cave.
		/// </summary>
		public bool IsUnderSituation(SituationSpec situationSpec, Cave cave) {
			foreach (SituationBase item in currentSituations) {
				if (item.cave == cave && item.situationSpec == situationSpec) {
					return true;
				}
			}
			return false;
		}

		public void RemoveSituations(Cave cave) {
			// Iterates backwards because RemoveSituation shrinks the list during the loop.
			for (int i = currentSituations.Count - 1; i >= 0; i--) {
				if (currentSituations[i].cave == cave) {
					RemoveSituation(currentSituations[i]);
				}
			}
		}
		/// <summary>
		/// Clears from the end so indices stay valid while items are removed.
		/// </summary>
		public void RemoveAllSitutations() {
			for (int i = currentSituations.Count - 1; i >= 0; i--) {
				RemoveSituation(currentSituations[i]);
			}
		}
	}
}
