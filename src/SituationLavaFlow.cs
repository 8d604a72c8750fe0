/*
 * A cave lava event: starting it has the caves logic start lava at a difficulty lerped from
 * averaged discovery times. It ends once the cave has no lava tiles.
 */
using UnityEngine;

namespace Game {
	[System.Serializable]
	public class SituationLavaFlow : SituationBase {
		private LevelHub Hub {
			get { return BaseSingleton<LevelHub>.Instance; }
		}

		public override void StartSituation(SituationSpec situationSpec) {
			this.situationSpec = situationSpec;
			float result = (cave.data.discoveredTime + Hub.cavesLogic.GetOldestDiscoveryTime(true, false, false)) * 0.5f / situationSpec.difficultyLapse;
			float difficulty = situationSpec.difficulty.GetLerp(result);

			Hub.cavesLogic.StartLava(cave, difficulty);

			base.StartSituation(situationSpec);
		}

		protected override bool HasEnded() {
			return cave.data.lavaTiles.Count <= 0;
		}
	}
}
