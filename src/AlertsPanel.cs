/*
 * Holds the three alert layer rects; Show switches the panel and every layer on or off together.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class AlertsPanel : MonoBehaviour
    {
        public RectTransform alertPositionWorld;
        public RectTransform alertPositionHUD;
        public RectTransform alertPositionFront;

        public void Show(bool show)
        {
            gameObject.SetActive(show);
            alertPositionWorld.gameObject.SetActive(show);
            alertPositionHUD.gameObject.SetActive(show);
            alertPositionFront.gameObject.SetActive(show);
        }
    }
}
