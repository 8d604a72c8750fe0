/*
 * Asset holding a room's tuning: background images, tool need, win chance, random price, reward
 * and penalty sets, slider setup and store options.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	[CreateAssetMenu(fileName = "ExpeditionRoomValuesSpec", menuName = "Spec/Level/Expeditions/Rooms/Values")]
	public class ExpeditionRoomValuesSpec : BaseSpec
	{
		[Header("Images")]
		public Sprite backImage1;
		public Sprite backImage2;
		public ExpeditionDesicionSliderShape sliderShape;

		[Header("Values")]
		public int toolsNeeded;
		public float winPercent;

		[Header("ResourcesSets")]
		public ResourceRandomSet price;
		public ResourceRandomSet reward;
		public ResourceRandomSet penalty;

		[Header("Slider")]
		public ExpeditionDesicionSliderMovement sliderMovement = ExpeditionDesicionSliderMovement.sideToSide;
		public int sliderSections = 1;
		public float sliderSpeed = 1f;
		public float sliderWinPercent = 1f;

		[Header("Store")]
		public List<ExpeditionRoomStoreOptions> storeOptions;

		private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

		/// <summary>
		/// The difficulty slider factor multiplies the speed and divides the win share. A factor of
		/// 2 doubles the speed and halves the share; WinPercent likewise shrinks as the probability
		/// factor grows.
		/// </summary>
		public float SliderSpeed => sliderSpeed * Hub.configLevel.difficultyParams.expedition_sliderFactor.Get();
		public float SliderWinPercent => sliderWinPercent / Hub.configLevel.difficultyParams.expedition_sliderFactor.Get();
		public float WinPercent => winPercent / Hub.configLevel.difficultyParams.expedition_probabilityFactor.Get();
	}
}
