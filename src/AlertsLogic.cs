/*
 * Spawns alert visuals into a layer of the active canvas's alert panel and keeps rects inside its
 * world layer; text alerts only go to the log.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game
{
    public class AlertsLogic : MonoBehaviour
    {
        LevelHub Hub => BaseSingleton<LevelHub>.Instance;

        /// <summary>
        /// Looked up on every access, so it follows whichever canvas uiLogic currently has active.
        /// </summary>
        AlertsPanel AlertPanel => Hub.uiLogic.activeCanvas.alertPanel;

        public void SpawnTextAlert(string text)
        {
            Debug.Log("Alert:" + text);
        }
        public AlertVisual SpawnVisualAlert(AlertVisual alertPrefab, AlertPosition alertPosition, GameObject follow, AlertTime alertType, string description = "", bool destroyOnStop = true)
        {
            // Any position other than world or hud falls through to the front layer.
            var alertTransform = alertPosition switch
            {
                AlertPosition.world => AlertPanel.alertPositionWorld,
                AlertPosition.hud => AlertPanel.alertPositionHUD,
                _ => AlertPanel.alertPositionFront
            };
            var alertVisual = Instantiate(alertPrefab, alertTransform).GetComponent<AlertVisual>();
            // The instance is configured with Init before StartAlert runs.
            alertVisual.Init(alertPosition, follow, alertType, description, destroyOnStop);
            alertVisual.StartAlert();
            return alertVisual;
        }

        public bool ClampPos(RectTransform rt)
        {
            Vector2 newPos = new Vector2()
            {
                x = Mathf.Clamp(rt.anchoredPosition.x, AlertPanel.alertPositionWorld.rect.x, AlertPanel.alertPositionWorld.rect.x + AlertPanel.alertPositionWorld.rect.width),
                y = Mathf.Clamp(rt.anchoredPosition.y, AlertPanel.alertPositionWorld.rect.y, AlertPanel.alertPositionWorld.rect.y + AlertPanel.alertPositionWorld.rect.height)
            };
            // True when either axis was clamped. For example, x 700 in a rect spanning -500 to 500
            // becomes 500 and returns true.
            var lock_x_Axis = Vector2.Distance(rt.anchoredPosition, newPos) > 0;
            rt.anchoredPosition = newPos;

            return lock_x_Axis;
        }
    }
}
