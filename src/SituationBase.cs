/*
 * Base for timed level events. UpdateState runs one update step and, once HasEnded reports true,
 * removes the situation from the hub's situation list.
 */
using System;
using UnityEngine;

namespace Game {
	[Serializable]
	public abstract class SituationBase {
		public SituationSpec situationSpec;
		public Cave cave;
		public bool showAlert;



		private LevelHub Hub {
			get { return BaseSingleton<LevelHub>.Instance; }
		}



		public virtual void UpdateState() {
			UpdateSituation();
			if (HasEnded()) {
				EndSituation();
			}
		}

		public virtual void StartSituation(SituationSpec situationSpec) {
			this.situationSpec = situationSpec;
			showAlert = situationSpec.showAlert;
		}
		protected virtual void UpdateSituation() {
		}
		/// <summary>
		/// Because this returns true, a subclass without an override ends on its first UpdateState
		/// call.
		/// </summary>
		protected virtual bool HasEnded() {
			return true;
		}
		protected virtual void EndSituation() {
			Hub.situationsLogic.RemoveSituation(this);
		}
	}
}
