/*
 * Options screen that switches between its main group and the controls and language sub-panels,
 * toggles fullscreen, steps music and sound volume, and hands credits and back to mainMenuLogic.
 * Every switch calls HideAll first, so only the target group transitions in. Volumes are kept in
 * the save data as floats from 0 to 1 and are pushed to SoundManager on each change. The volume
 * and fullscreen labels are rebuilt from that state whenever the main group is shown.
 */
using TMPro;
using UnityEngine;

#pragma warning disable 0414

namespace Game
{
	public class OptionsPanel : MonoBehaviour
	{
		[SerializeField] private GameObject mainGroup;
		
		[SerializeField] private MainMenuButton fullscreenButton;

		[SerializeField] private TextMeshProUGUI musicVolumeText;
		[SerializeField] private TextMeshProUGUI soundVolumeText;

		[SerializeField] private ControlsPanel controlsPanel;
		[SerializeField] private LanguagePanel languagePanel;
		
		[SerializeField] private GameObject privacyPolicyButton;
        
		[Header("Translations")]
		[SerializeField] private Translation fullscreenTran;
		[SerializeField] private Translation windowedTran;
		[SerializeField] private Translation musicTran;
		[SerializeField] private Translation soundTran;
        
        
		private MainMenuHub Hub => MainMenuHub.Instance;
		
		private GlobalHub GHub => GlobalHub.Instance;


		
		public void Show(bool show)
		{
			if (show)
			{
				// Showing resets to the main group by deactivating both sub-panels directly. The
				// privacy policy button only appears on phones with socials disabled.
				mainGroup.SetActive(true);
				controlsPanel.gameObject.SetActive(false);
				languagePanel.gameObject.SetActive(false);
				
				privacyPolicyButton.SetActive(!GHub.EnableSocials && GHub.IsPhone);
				
				gameObject.TransitionIn(false);
				UpdateFullscreenButton();
				UpdateAudioButtons();
			}
			else
				gameObject.TransitionOut();
		}

		
		private void Update()
		{
			// An open sub-panel handles cancel itself, so one press backs out of only one level;
			// presses during this panel's own transitions are ignored.
			if (!controlsPanel.gameObject.activeSelf &&
			    !languagePanel.gameObject.activeSelf &&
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
			controlsPanel.Show(false);
			languagePanel.Show(false);
		}


		public void ShowMain()
		{
			HideAll();
			// Labels are rebuilt on return because LanguagePanel may have just changed the
			// language, and the translations must be read again.
			UpdateFullscreenButton();
			UpdateAudioButtons();
			mainGroup.TransitionIn(false);
		}


		public void PressControls()
		{
			SoundManager.Instance.PlaySound(Hub.configMainMenu.ui_click);
			HideAll();
			controlsPanel.Show(true);
		}


		public void PressCredits()
		{
			SoundManager.Instance.PlaySound(Hub.configMainMenu.ui_click);
			HideAll();
			Hub.mainMenuLogic.ShowCredits();
		}


		public void PressLanguage()
		{
			SoundManager.Instance.PlaySound(Hub.configMainMenu.ui_click);
			HideAll();
			languagePanel.Show(true);
		}


		public void PressFullscreen()
		{
			SoundManager.Instance.PlaySound(Hub.configMainMenu.ui_click);
			
			
			// Leaving fullscreen keeps the current size in a window. Entering it uses the last
			// entry of Screen.resolutions, which Unity lists lowest first, so the largest mode is
			// chosen.
			if (Screen.fullScreen)
				Screen.SetResolution(Screen.width, Screen.height, false);
			else
			{
				var resolutions = Screen.resolutions;
				Vector2 newResolution = new Vector2(resolutions[resolutions.Length - 1].width, resolutions[resolutions.Length - 1].height);
				Screen.SetResolution((int)newResolution.x, (int)newResolution.y, true);
			}

			// Screen.fullScreen may still report the old mode right after SetResolution, so the
			// label is refreshed now and again after one second. CancelInvoke drops any refresh
			// still pending from an earlier press, so only one remains.
			UpdateFullscreenButton();
			CancelInvoke();
			Invoke("UpdateFullscreenButton", 1.0f);
		}


		private void UpdateFullscreenButton()
		{
			if (GHub.IsPC)
			{
				fullscreenButton.gameObject.SetActive(true);
			
				if (Screen.fullScreen)
					fullscreenButton.SetText(fullscreenTran.GetText());
				else
					fullscreenButton.SetText(windowedTran.GetText());
			}
			else
			{
				fullscreenButton.gameObject.SetActive(false);
			}
		}

		
		public void PressSound(int dir)
		{
			float vol = SaveManager.Instance.GetSaveData().GetFloat(GHub.saveSpecs.settings_soundVolume);
			// dir counts steps of 0.1 and the result is clamped to 0..1: from 1.0 a +1 gives 1.1,
			// stored as 1; from 0 a -1 gives -0.1, stored as 0.
			vol = Mathf.Clamp01(vol +dir*0.1f);
			SaveManager.Instance.GetSaveData().SetFloat(GHub.saveSpecs.settings_soundVolume, vol);
			
			SoundManager.Instance.SetSoundVolume(vol);
			
			// The click is played only after the new sound volume has been passed to SoundManager.
			SoundManager.Instance.PlaySound(Hub.configMainMenu.ui_click);
			UpdateAudioButtons();
		}


		public void PressMusic(int dir)
		{
			float vol = SaveManager.Instance.GetSaveData().GetFloat(GHub.saveSpecs.settings_musicVolume);
			vol = Mathf.Clamp01(vol + dir*0.1f);
			SaveManager.Instance.GetSaveData().SetFloat(GHub.saveSpecs.settings_musicVolume, vol);
			
			SoundManager.Instance.SetMusicVolume(vol);
			
			SoundManager.Instance.PlaySound(Hub.configMainMenu.ui_click);
			UpdateAudioButtons();
		}


		private void UpdateAudioButtons()
		{
			float soundVol = SaveManager.Instance.GetSaveData().GetFloat(GHub.saveSpecs.settings_soundVolume);
			// Shown as a value from 0 to 10, the nearest step, so float drift (0.7 stored as
			// 0.70000005) shows as 7.
			soundVolumeText.text = soundTran.GetText() + ": " + Mathf.RoundToInt(soundVol * 10);

			float musicVol = SaveManager.Instance.GetSaveData().GetFloat(GHub.saveSpecs.settings_musicVolume);
			musicVolumeText.text = musicTran.GetText() + ": " + Mathf.RoundToInt(musicVol * 10);
		}
		
		
		public void PressBack()
		{
			SoundManager.Instance.PlaySound(Hub.configMainMenu.ui_click);
			Hub.mainMenuLogic.ShowMainMenuPanel();
		}


		public void ShowPrivacyPolicy()
		{
			Application.OpenURL("https://privacy.example/privacy-policy.html");
		}
	}
}
