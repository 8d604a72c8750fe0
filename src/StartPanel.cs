/*
 * Title screen button handlers: each press plays the main menu click sound, then hands off to the
 * shared mainMenuLogic, which opens another panel, starts a level or quits. Show toggles the panel
 * with its transition.
 */
using UnityEngine;

namespace Game
{
	/// <summary>
	/// Title screen. Continue shows only while a saved match exists.
	/// </summary>
	public class StartPanel : MonoBehaviour
	{
		[SerializeField] private GameObject continueButton;

		private MainMenuHub Hub => MainMenuHub.Instance;


		public void Show(bool show)
		{
			if (show)
			{
				// Continue's visibility is worked out again each time the panel is shown, so it
				// follows whether a saved region spec exists at that moment.
				continueButton.SetActive(Hub.mainMenuLogic.savedRegionSpec != null);
				gameObject.TransitionIn(false);
			}
			else
				gameObject.TransitionOut();
		}


		public void PressPlay()
		{
			SoundManager.Instance.PlaySound(Hub.configMainMenu.ui_click);
			Hub.mainMenuLogic.ShowRegionsPanel();
		}


		/// <summary>
		/// Reloads the saved match with the difficulty it was started on.
		/// </summary>
		public void PressContinue()
		{
			SoundManager.Instance.PlaySound(Hub.configMainMenu.ui_click);
			// Both StateManager fields are set before PlayLevel runs, so that call already sees
			// the load request and the saved difficulty.
			StateManager.Instance.loadFromFile = true;
			StateManager.Instance.difficulty = Hub.mainMenuLogic.savedDifficulty;
			Hub.mainMenuLogic.PlayLevel(Hub.mainMenuLogic.savedRegionSpec);
		}


		public void PressGallery()
		{
			SoundManager.Instance.PlaySound(Hub.configMainMenu.ui_click);
			Hub.mainMenuLogic.ShowGalleryPanel();
		}


		public void PressOptions()
		{
			SoundManager.Instance.PlaySound(Hub.configMainMenu.ui_click);
			Hub.mainMenuLogic.ShowOptionsPanel();
		}


		public void PressExit()
		{
			SoundManager.Instance.PlaySound(Hub.configMainMenu.ui_click);
			Hub.mainMenuLogic.ExitGame();
		}
	}
}
