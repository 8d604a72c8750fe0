/*
 * Data asset for one region: its scene, the regions linked before and after it, its flag, and the
 * icon and texts for its button. It also holds save flags for completion, for each postcard and
 * for progress per difficulty.
 */
using UnityEngine;

namespace Game
{
	[CreateAssetMenu(fileName = "RegionSpec", menuName = "Spec/MainMenu/Regions/Single")]
	public class RegionSpec : BaseSpec
	{
		[Header("Scene")]
		public string sceneName = "";

		public RegionSpec requiredRegionSpec;

		public RegionSpec nextRegion;

		public RegionFlags regionFlag;
		
		[Header("Region Info")]
		public Sprite icon;
		public Translation nameTextTran;
		public Translation descriptionTextTran;

		[Header("Completed")]
		public BaseSaveBoolSpec completedSpec;

		/// <summary>
		/// These three flags feed the postcard markers on RegionButton.
		/// </summary>
		[Header("Postcards")]
		public BaseSaveBoolSpec postcardSpec_1;
		public BaseSaveBoolSpec postcardSpec_2;
		public BaseSaveBoolSpec postcardSpec_3;

		[Header("Progress")]
		public BaseSaveBoolSpec progress_enterRegion;
		/// <summary>
		/// Progress flags come in easy, medium and hard triples; RegionDifficultyButton maps NORMAL
		/// to the medium ones.
		/// </summary>
		public BaseSaveBoolSpec progress_clear_easy;
		public BaseSaveBoolSpec progress_clear_medium;
		public BaseSaveBoolSpec progress_clear_hard;
		public BaseSaveBoolSpec progress_caves_easy;
		public BaseSaveBoolSpec progress_caves_medium;
		public BaseSaveBoolSpec progress_caves_hard;
		public BaseSaveBoolSpec progress_expeditions_easy;
		public BaseSaveBoolSpec progress_expeditions_medium;
		public BaseSaveBoolSpec progress_expeditions_hard;
	}
}
