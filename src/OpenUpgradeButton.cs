/*
 * HUD button that opens the upgrade panel. While an upgrade is being tracked, it also shows that
 * upgrade's label and cost on a small resource board. Every frame, Update reads the tracked
 * upgrade from the upgrade panel and compares its cost with the level's resources. When the player
 * can afford it, Update raises a sound and a visual alert, limited by a cooldown.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    /// <summary>
    /// <see cref="UpgradesLogic"/>
    /// </summary>
    public class OpenUpgradeButton : MonoBehaviour
    {
        private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

        [SerializeField] private UpgradePanel upgradePanel = default;
        [SerializeField] private ResourceBoardPanel boardPanel = default;
        [SerializeField] private Image trackIcon = default;
        [SerializeField] private AlertVisual alertPrefab = default;
        
        /// <summary>
        /// Countdown in level time, measured with Hub.DeltaTime, until the next "research ready"
        /// alert is allowed.
        /// </summary>
        private float notificationTime = 0f;


        public void Show(bool show)
        {
            // The button appears once the player has opened the upgrade panel before, unlocked
            // resourceResearch at level 1, or shown research among the HUD resources.
            if (show && (upgradePanel.hasOpenedPanel || Hub.upgradesLogic.IsUpgradeUnlocked(Hub.upgradeSpecs.resourceResearch, 1) || Hub.resourceLogic.IsInHudResources(Hub.resourceSpecs.research))) gameObject.TransitionIn();
            else gameObject.TransitionOut(true);
        }

        private void Update()
        {
            if (upgradePanel.trackingUpgrade != null)
            {
                UpgradeSpec upgradeSpec = upgradePanel.trackingUpgrade.upgradeSpec;
                trackIcon.gameObject.SetActive(true);
                boardPanel.gameObject.SetActive(true);
                ResourceSet cost = upgradeSpec.GetCost(upgradePanel.trackingUpgrade.level);
                // The "{lvl}" placeholder in the translated label is replaced with the tracked
                // level's text. The board compares the cost with the current resource set.
                boardPanel.SetResources(upgradeSpec.labelTran.GetText().Replace("{lvl}", upgradePanel.trackingUpgrade.levelText.ToString()), cost, Hub.State.resourceSet, false);

                // The countdown keeps running below zero while the cost is unaffordable, so the
                // alert fires on the first frame the player can afford it.
                notificationTime -= Hub.DeltaTime;
                if (notificationTime <= 0f && Hub.State.resourceSet.HasAvailable(cost))
                {
                    // After an alert, the next one waits 20 seconds of level time. For example, if
                    // the cost stays affordable, alerts repeat at 0 s, 20 s, 40 s and so on.
                    notificationTime = 20f;
                    Hub.audioLogic.PlaySoundOnUI(Hub.configAudio.ui_notification_researchReady);
                    Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.hud, trackIcon.gameObject, AlertTime.singleAlert);
                }
            }
            else
            {
                // Resetting to zero means a newly tracked upgrade that is already affordable
                // alerts at once.
                notificationTime = 0f;
                trackIcon.gameObject.SetActive(false);
                boardPanel.gameObject.SetActive(false);
            }
        }

        public void Press()
        {
            if (gameObject.activeInHierarchy) Hub.uiLogic.ShowUpgradePanel();
        }
    }
}
