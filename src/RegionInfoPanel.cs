using TMPro;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// Name, description and difficulty choice of the selected region, with the play button.
	/// </summary>
	public class RegionInfoPanel : MonoBehaviour
	{
		[SerializeField] private RegionsPanel regionsPanel;

		[SerializeField] private TextMeshProUGUI nameText;
		[SerializeField] private TextMeshProUGUI descriptionText;

		[SerializeField] private RegionDifficultyButton easyButton;
		[SerializeField] private RegionDifficultyButton normalButton;
		[SerializeField] private RegionDifficultyButton hardButton;

		private RegionSpec regionSpec;
		private RegionDifficulty difficulty;

		private MainMenuHub Hub => MainMenuHub.Instance;

		private GlobalHub GHub => GlobalHub.Instance;


		/// <summary>
		/// When show is true, regionSpec must not be null. When show is false, the argument is
		/// ignored.
		/// </summary>
		public void Show(bool show, RegionSpec regionSpec)
		{
			if (show)
			{
				this.regionSpec = regionSpec;
				nameText.text = regionSpec.nameTextTran.GetText();
				descriptionText.text = regionSpec.descriptionTextTran.GetText();

				// The choice starts on the difficulty last played, NORMAL at first.
				SelectDifficulty(StateManager.Instance.difficulty);
				GetButton(difficulty).SetGamepadImmediate();
				gameObject.TransitionIn(false);
			}
			else
				gameObject.TransitionOut();
		}


		private void Update()
		{
			if (!gameObject.IsOnTransitionOut() &&
			    !gameObject.IsOnTransitionIn() &&
			    GHub.inputLogic.ShouldReactToCancel())
			{
				PressClose();
			}
		}


		public void SelectDifficulty(RegionDifficulty difficulty)
		{
			this.difficulty = difficulty;
			easyButton.Show(difficulty == RegionDifficulty.EASY, regionSpec);
			normalButton.Show(difficulty == RegionDifficulty.NORMAL, regionSpec);
			hardButton.Show(difficulty == RegionDifficulty.HARD, regionSpec);
		}


		private RegionDifficultyButton GetButton(RegionDifficulty difficulty)
		{
			return difficulty == RegionDifficulty.EASY ? easyButton : (difficulty == RegionDifficulty.HARD ? hardButton : normalButton);
		}


		/// <summary>
		/// Starts a new match, so the saved one is deleted and Continue cannot bring it back.
		/// </summary>
		public void PressPlay()
		{
			SoundManager.Instance.PlaySound(Hub.configMainMenu.ui_click);
			StateManager.Instance.difficulty = difficulty;
			StateManager.Instance.loadFromFile = false;
			new BaseMatchData<MatchData_Level>().ClearFromDisk();
			Hub.mainMenuLogic.PlayLevel(regionSpec);
		}


		public void PressClose()
		{
			SoundManager.Instance.PlaySound(Hub.configMainMenu.ui_click);
			regionsPanel.ShowMain();
		}
	}
}
