/*
 * Options sub-panel with only a back action: it transitions in and out on request, and cancel
 * input or the back button returns to the options panel's main group.
 */
using UnityEngine;

namespace Game
{
	public class ControlsPanel : MonoBehaviour
	{
		[SerializeField] private OptionsPanel optionsPanel;
		
		private MainMenuHub Hub => MainMenuHub.Instance;
		
		private GlobalHub GHub => GlobalHub.Instance;

	
		public void Show(bool show)
		{
			if (show)
				gameObject.TransitionIn(false);
			else
				gameObject.TransitionOut();
		}

		
		private void Update()
		{
			// Cancel is only acted on once no transition is running, so a press mid-animation is
			// ignored.
			if (!gameObject.IsOnTransitionOut() && 
			    !gameObject.IsOnTransitionIn() &&
			    GHub.inputLogic.ShouldReactToCancel())
			{
				PressBack();
			}
		}

		
		public void PressBack()
		{
			SoundManager.Instance.PlaySound(Hub.configMainMenu.ui_click);
			optionsPanel.ShowMain();
		}
	}
}
