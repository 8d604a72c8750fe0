/*
 * Asset describing how a room is presented: its map icon and type, audio cues, context screen,
 * decision options, tool use, and the images and texts for success and failure. Each optional
 * decision option pairs a flag with its text.
 */
using UnityEngine;

namespace Game
{
	[CreateAssetMenu(fileName = "ExpeditionRoomInfoSpec", menuName = "Spec/Level/Expeditions/Rooms/Info")]
	public class ExpeditionRoomInfoSpec : BaseSpec
	{
		[Header("UI")]
		public Sprite icon;
		/// <summary>
		/// Decides which icon UpdateRoom reveals and whether AssignRooms replaces the spec.
		/// </summary>
		public ExpeditionRoomType roomType;

		[Header("Audios")]
		public BaseAudioElement enterAudio;
		public BaseAudioElement decideYesAudio;
		public BaseAudioElement decideNoAudio;
		public BaseAudioElement successAudio;
		public BaseAudioElement failAudio;
		
		[Header("Context")]
		public Sprite contextImage;
		public Translation contextTextTran;
		public ExpeditionBoardType contextBoardType;
		public Translation contextBoardTextTran;
		
		[Header("Decision")]
		public bool hasSlider;
		public Translation optionYesTextTran;
		public bool hasOptionExtra;
		public Translation optionExtraTextTran;
		public bool hasOptionExtra2;
		public Translation optionExtra2TextTran;
		public bool hasOptionExtra3;
		public Translation optionExtra3TextTran;
		public bool hasOptionNo;
		public Translation optionNoTextTran;

		[Header("Tool")]
		public bool canUseTool;
		public Translation toolTextTran;

		[Header("Success")]
		public Sprite successImage;
		public Translation successTextTran;
		public ExpeditionBoardType successBoardType;
		public Translation successBoardTextTran;
		
		[Header("Failed")]
		public Sprite failedImage;
		public Translation failedTextTran;
		public ExpeditionBoardType failedBoardType;
		public Translation failedBoardTextTran;

		public Translation continueTextTran;
	}
}
