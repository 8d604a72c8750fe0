/*
 * A level-wide tremor: it lerps difficulty from game time over difficultyLapse and calls
 * GlobalTremor. It ends on its first update through the base default.
 */
using UnityEngine;

namespace Game {
	[System.Serializable]
	public class SituationTremor : SituationBase {
		private LevelHub Hub {
			get { return BaseSingleton<LevelHub>.Instance; }
		}

		public override void StartSituation(SituationSpec situationSpec) {
			this.situationSpec = situationSpec;

			float result = Hub.State.gameTime / situationSpec.difficultyLapse;
			float difficulty = situationSpec.difficulty.GetLerp(result);

			Hub.cavesLogic.GlobalTremor(difficulty);

			base.StartSituation(situationSpec);
		}
	}
}
