/*
 * Gallery screen of postcard thumbnails that opens a single postcard in PostcardPanel and returns
 * to the main menu. Thumbs call ShowPostcardPanel, and the postcard panel calls ShowMain and
 * SetGamepadImmediate to come back. HideAll hides both groups before either one is shown. The
 * intro and ending entries open only when their save flags are set or unlockAllPostcards is on.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
	public class GalleryPanel : MonoBehaviour
	{
		[SerializeField] private GameObject mainGroup;

		[SerializeField] private PostcardPanel postcardPanel;
		
		[SerializeField] private List<PostcardThumb> thumbList;

		private MainMenuHub Hub => MainMenuHub.Instance;
		
		private GlobalHub GHub => GlobalHub.Instance;


		public void Show(bool show)
		{
			if (show)
			{
				// Opening resets to the thumbnail group by setting the postcard panel inactive
				// directly, without a transition.
				mainGroup.SetActive(true);
				postcardPanel.gameObject.SetActive(false);
				gameObject.TransitionIn(false);
			}
			else
				gameObject.TransitionOut();
		}

		
		private void Update()
		{
			// While a postcard is open its own panel handles cancel, so one press closes only the
			// postcard and not the whole gallery.
			if (!postcardPanel.gameObject.activeSelf &&
			    !gameObject.IsOnTransitionOut() &&
			    !gameObject.IsOnTransitionIn() &&
			    GHub.inputLogic.ShouldReactToCancel())
			{
				PressBack();
			}
		}

		
		private void HideAll()
		{
			mainGroup.TransitionOut();
			postcardPanel.Show(false, null);
		}


		public void ShowMain()
		{
			HideAll();
			mainGroup.TransitionIn(false);
		}


		public void ShowPostcardPanel(PostcardSpec postcardSpec)
		{
			HideAll();
			postcardPanel.Show(true, postcardSpec);
		}


		public void ShowIntro()
		{
			SoundManager.Instance.PlaySound(Hub.configMainMenu.ui_click);
			// When neither the intro flag is saved nor unlockAllPostcards is set, only the click
			// plays and the intro is not opened.
			if (SaveManager.Instance.GetSaveData().GetBool(GHub.SaveSpecs.postcard_intro) || GHub.ConfigGlobal.unlockAllPostcards)
				Hub.mainMenuLogic.ShowIntro();
		}
		
		
		public void ShowEnding()
		{
			SoundManager.Instance.PlaySound(Hub.configMainMenu.ui_click);
			if (SaveManager.Instance.GetSaveData().GetBool(GHub.SaveSpecs.postcard_ending) || GHub.ConfigGlobal.unlockAllPostcards)
				Hub.mainMenuLogic.ShowEnding();
		}


		public void SetGamepadImmediate(PostcardSpec spec)
		{
			foreach (var thumb in thumbList)
			{
				// Gives gamepad focus to each thumb whose spec matches; the postcard panel uses
				// this to return focus to the card it just closed.
				if (thumb.postcardSpec == spec)
					thumb.SetGamepadImmediate();
			}
		}


		public void PressBack()
		{
			SoundManager.Instance.PlaySound(Hub.configMainMenu.ui_click);
			Hub.mainMenuLogic.ShowMainMenuPanel();
		}
	}
}
