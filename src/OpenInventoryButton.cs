/*
 * HUD button that opens the inventory panel. It can only appear once the resourcePart upgrade is
 * unlocked at level 1.
 */
using UnityEngine;

namespace Game
{
    public class OpenInventoryButton : MonoBehaviour
    {
        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;
        
        public void Show(bool show)
        {
            if (show && Hub.upgradesLogic.IsUpgradeUnlocked(Hub.upgradeSpecs.resourcePart, 1)) gameObject.TransitionIn();
            else gameObject.TransitionOut(true);
        }

        public void Press()
        {
            if (gameObject.activeInHierarchy)
            {
                Hub.uiLogic.ShowInventoryPanel();
                // Opening the inventory marks the ice inventory notification as completed.
                Hub.State.CompleteNotification(Hub.notificationSpecs.ice_inventory);
            }
        }
    }
}
