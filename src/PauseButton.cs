/*
 * HUD button that transitions in or out on request and opens the pause panel on every press.
 */
using UnityEngine;

namespace Game
{
    public class PauseButton : MonoBehaviour
    {
        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;
        
        public void Show(bool show)
        {
            if (show) gameObject.TransitionIn();
            else gameObject.TransitionOut(true);
        }

        public void Press() => Hub.uiLogic.ShowPausePanel();
    }
}
