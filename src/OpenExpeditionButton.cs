/*
 * HUD button that flies the camera to the recommended expedition and then opens its panel. Show
 * hides the button unless the level state allows it. Press only acts while the button is active
 * and the camera accepts interaction.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class OpenExpeditionButton : MonoBehaviour
    {
        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;
        
        public void Show(bool show)
        {
            if (show && Hub.State.showExpeditionButton) gameObject.TransitionIn();
            else gameObject.TransitionOut(true);
        }

        public void Press()
        {
            if (gameObject.activeInHierarchy && Hub.uiLogic.cameraLogic.canInteractNow)
            {
                // Cancels any pending open from an earlier press, so repeated presses never stack
                // several panel openings.
                StopAllCoroutines();
                Expedition expedition = Hub.expeditionsLogic.GetRecommendedExpedition();
                // When no expedition is recommended, nothing happens beyond that cancellation.
                if (expedition != null)
                {
                    Hub.uiLogic.cameraLogic.GoToMapPos(expedition.transform.position, true);
                    StartCoroutine("OpenExpeditionCoroutine", expedition);
                }
            }
        }

        public IEnumerator OpenExpeditionCoroutine(Expedition expedition)
        {
            // Waits in real time, ignoring time scale, for the configured camera zoom duration, so
            // the panel opens after the camera move rather than during it.
            yield return new WaitForSecondsRealtime(Hub.ConfigCamera.cameraParams.outer_interactiveSpeedZoom);
            Hub.uiLogic.ShowExpeditionPanel(expedition);
        }
    }
}
