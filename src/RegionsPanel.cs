using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// Region map. It shows either the region buttons (mainGroup), with the regions open to the
	/// pointer, or the info panel of the selected region.
	/// </summary>
	public class RegionsPanel : MonoBehaviour
	{
		[HideInInspector] public Region selectedRegion;

		[SerializeField] private GameObject mainGroup;

		[SerializeField] private RegionInfoPanel regionInfoPanel;

		[SerializeField] private List<Region> regions;

		private MainMenuHub Hub => MainMenuHub.Instance;

		private GlobalHub GHub => GlobalHub.Instance;


		public void Show(bool show)
		{
			if (show)
			{
				mainGroup.SetActive(true);
				regionInfoPanel.gameObject.SetActive(false);
				SetRegionsInteractable(true);
				Hub.cameraLogic.ZoomClose();
				gameObject.TransitionIn(false);
			}
			else
			{
				SetRegionsInteractable(false);
				regionInfoPanel.Show(false, null);
				gameObject.TransitionOut();
			}
		}


		private void Update()
		{
			// The info panel handles its own cancel.
			if (!regionInfoPanel.gameObject.activeSelf &&
			    !gameObject.IsOnTransitionOut() &&
			    !gameObject.IsOnTransitionIn() &&
			    GHub.inputLogic.ShouldReactToCancel())
			{
				PressBack();
			}
		}


		public void ShowMain()
		{
			regionInfoPanel.Show(false, null);
			// Interactable before the selection is cleared, so gamepad focus goes back to the
			// region that was open.
			SetRegionsInteractable(true);
			selectedRegion = null;
			Hub.cameraLogic.ZoomClose();
			mainGroup.TransitionIn(false);
		}


		public void ShowRegionInfoPanel(Region region, bool zoomLeft)
		{
			selectedRegion = region;
			SetRegionsInteractable(false);
			mainGroup.TransitionOut();
			Hub.cameraLogic.ZoomSide(region, zoomLeft);
			regionInfoPanel.Show(true, region.regionSpec);
		}


		/// <summary>
		/// Turning the regions on gives gamepad focus to the selected region or, right after a
		/// level, to the region just cleared.
		/// </summary>
		private void SetRegionsInteractable(bool interactable)
		{
			foreach (var region in regions)
			{
				region.interactable = interactable;
				if (interactable && (region == selectedRegion || region.regionSpec == StateManager.Instance.clearedRegionSpec))
					region.SetGamepadImmediate();
			}
		}


		public void PressBack()
		{
			SoundManager.Instance.PlaySound(Hub.configMainMenu.ui_click);
			Hub.mainMenuLogic.ShowMainMenuPanel();
		}
	}
}
