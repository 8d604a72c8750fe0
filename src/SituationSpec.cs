/*
 * Inspector data for one kind of situation. It holds the first wait, the interval and the calm
 * time used by SituationsLogic, plus alert settings. It also holds a difficulty range lerped by
 * time over difficultyLapse, and per-unit spawn interval and count ranges.
 */
using UnityEngine;

namespace Game {
	[CreateAssetMenu(fileName = "SituationSpec", menuName = "Spec/Level/Situations/Single")]
	public class SituationSpec : BaseSpec {
		[Header("Times")]
		public float waitForFirst;
		public BaseRange timeBetween;
		public float calmTime;

		[Header("Alerts")]
		public bool showAlert;
		public BaseAudioElement alertAudio;

		[Header("Difficulty")]
		public BaseRange difficulty;
		public float difficultyLapse;

		[Header("Values")]
		public BaseRange unit_timeBetween;
		public BaseRangeInt unit_quantity;
	}
}
