/*
 * Options sub-panel with one button per language. When shown with a gamepad it focuses the button
 * of the current language. Choosing a language applies it through LanguageManager and returns to
 * the options panel's main group, which rebuilds its translated labels.
 */
using UnityEngine;

namespace Game
{
	public class LanguagePanel : MonoBehaviour
	{
		[SerializeField] private OptionsPanel optionsPanel;
		
		[SerializeField] private InputListener enButton;
		[SerializeField] private InputListener esButton;
		[SerializeField] private InputListener deButton;
		[SerializeField] private InputListener frButton;
		[SerializeField] private InputListener ruButton;
		[SerializeField] private InputListener jpButton;
		[SerializeField] private InputListener zhcnButton;
		[SerializeField] private InputListener zhtwButton;
		[SerializeField] private InputListener krButton;
		[SerializeField] private InputListener ptbrButton;
		[SerializeField] private InputListener trButton;
		[SerializeField] private InputListener plButton;
		
		private MainMenuHub Hub => MainMenuHub.Instance;
		
		private GlobalHub GHub => GlobalHub.Instance;

		
		public void Show(bool show)
		{
			if (show)
			{
				// Focus is only set for gamepad input. The code from GetTranslationLanguage must
				// match a case exactly, so "EN" selects enButton. Any unlisted code, such as
				// lowercase "en", leaves button null and no button is focused.
				if(GHub.IsGamepad)
				{
					InputListener button;
					switch (LanguageManager.Instance.GetTranslationLanguage())
					{
						case "EN": 
							button = enButton;
							break;
						
						case "ES": 
							button = esButton;
							break;
						
						case "DE": 
							button = deButton;
							break;
						
						case "FR": 
							button = frButton;
							break;
						
						case "RU": 
							button = ruButton;
							break;

						case "JP": 
							button = jpButton;
							break;

						case "ZH_CN": 
							button = zhcnButton;
							break;

						case "ZH_TW": 
							button = zhtwButton;
							break;

						case "KR": 
							button = krButton;
							break;
						
						case "PT_BR": 
							button = ptbrButton;
							break;
						
						case "TR": 
							button = trButton;
							break;
						
						case "PL": 
							button = plButton;
							break;
						
						default: 
							button = null;
							break;
					}

					if (button != null)
						button.SetGamepadImmediate();
				}
				
				gameObject.TransitionIn(false);
			}
			else
				gameObject.TransitionOut();
		}
		
		
		private void Update()
		{
			// Cancel only counts when the panel is neither transitioning in nor out, so a press
			// mid-animation is ignored.
			if (!gameObject.IsOnTransitionOut() && 
			    !gameObject.IsOnTransitionIn() &&
			    GHub.inputLogic.ShouldReactToCancel())
			{
				PressBack();
			}
		}


		public void SetLanguage(string lang)
		{
			SoundManager.Instance.PlaySound(Hub.configMainMenu.ui_click);
			// The language is changed before ShowMain so that the label refresh in ShowMain reads
			// texts in the new language.
			LanguageManager.Instance.ChangeLanguage(lang);
			optionsPanel.ShowMain();
		}
		
		
		public void PressBack()
		{
			SoundManager.Instance.PlaySound(Hub.configMainMenu.ui_click);
			optionsPanel.ShowMain();
		}
	}
}
