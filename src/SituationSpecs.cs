/*
 * A list asset of situation specs whose named slots SituationsLogic reads for each event kind and
 * its mini variants.
 */
using UnityEngine;

namespace Game {
	[CreateAssetMenu(fileName = "SituationSpecs", menuName = "Spec/Level/Situations/List")]
	public class SituationSpecs : BaseSpecList<SituationSpec> {
		public SituationSpec heist;
		public SituationSpec miniHeist;
		public SituationSpec siege;
		public SituationSpec miniSiege;
		public SituationSpec lava;
		public SituationSpec tremor;
	}
}
