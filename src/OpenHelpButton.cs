/*
 * HUD button that transitions in or out on request and opens the help panel when pressed while it
 * is active.
 */
using UnityEngine;

namespace Game
{
    public class OpenHelpButton : MonoBehaviour
    {
        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;
        
        public void Show(bool show)
        {
            if (show) gameObject.TransitionIn();
            else gameObject.TransitionOut(true);
        }

        public void Press()
        {
            if (gameObject.activeInHierarchy) Hub.uiLogic.ShowHelpPanel();
        }
    }
}
