/*
 * Drives the map button. Show fades it in or out, and Update marks it selected each frame while no
 * cave is selected and also shows a gamepad next-cave hint in that state. Press moves the camera
 * to the selected cave or, if none is selected, to the first cave.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game {
	public class MapButton : MonoBehaviour {

		[SerializeField] private Image selectedImage = null;
		[SerializeField] private GameObject nextCaveButton = null;


		private GlobalHub GHub => BaseSingleton<GlobalHub>.Instance;
		private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

		public void Show(bool show) {
			if (show) {
				gameObject.TransitionIn();
			} else {
				gameObject.TransitionOut(true);
			}
		}

		private void Update() {

			selectedImage.gameObject.SetActive(Hub.cavesLogic.selectedCave == null);

			// The hint needs a gamepad, no selected cave, and at least one shortcut button to move
			// to.
			nextCaveButton.SetActive(GHub.IsGamepad && Hub.cavesLogic.selectedCave == null && Hub.uiLogic.activeCanvas.shortcutsPanel.shortcutButtons.Count > 0);
		}

		public void Press() {
			if (gameObject.activeInHierarchy && Hub.uiLogic.cameraLogic.canInteractNow) {
				if (Hub.cavesLogic.selectedCave != null) {
					Hub.uiLogic.cameraLogic.GoToMapPos(Hub.cavesLogic.selectedCave.transform.position, true);
				}
				else {
					Hub.uiLogic.cameraLogic.GoToMapPos(Hub.cavesLogic.firstCave.transform.position, true);
				}
			}
		}

	}
}
