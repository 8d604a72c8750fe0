/*
 * Data asset holding the main menu's audio elements and camera values; the menu panels play
 * ui_click on presses and ui_lock when a locked postcard thumb is pressed.
 */
using UnityEngine;

namespace Game
{
	[CreateAssetMenu(fileName = "ConfigMainMenu", menuName = "Config/MainMenu/MainMenu")]
	public class ConfigMainMenu : ScriptableObject
	{
		[Header("Audio")]
		public BaseAudioElement audio_music;

		public BaseAudioElement ui_click;
		public BaseAudioElement ui_lock;
		public BaseAudioElement ui_hover;

		[Header("Camera")]
		public float camera_zoomTime;
		public float camera_farZoom;
		public float camera_closeZoom;
		public float camera_sideZoom;
		public float camera_sideOffsetX;
		public float camera_inZoom;
	}
}
