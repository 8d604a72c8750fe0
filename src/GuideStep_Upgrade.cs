/*
 * Points the player at the HUD button that opens the upgrade panel, using one repeating alert,
 * until IsUpgradeUnlocked reports the configured spec at 1. CreateAlerts spawns the alert hidden,
 * UpdateAlerts toggles it, and RemoveAlerts stops it.
 */
using UnityEngine;

namespace Game {
	public class GuideStep_Upgrade : GuideStep_Base {
		[SerializeField] private AlertVisual alertPrefab = null;

		[Header("Open Upgrade Button")]
		[SerializeField] private UpgradeSpec upgradeSpec = null;
		[SerializeField] private GameObject openUpgradeButton = null;
		public Translation openUpgradeButtonDescriptionTran = null;

		private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

		private AlertVisual openUpgradeInstance = null;

		public override void CreateAlerts() {
			if (openUpgradeInstance == null) {
				openUpgradeInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.hud, openUpgradeButton, AlertTime.repeatAlert, openUpgradeButtonDescriptionTran.GetText(), true);
			}

			ActivateAlerts(false);
		}

		public override void UpdateAlerts() {
			// The alert is hidden once the upgrade is unlocked or while the upgrade panel is open,
			// so it shows only when the panel is closed and the upgrade is still locked.
			if (Hub.upgradesLogic.IsUpgradeUnlocked(upgradeSpec, 1)) {
				ActivateAlerts(false);
			} else if (Hub.uiLogic.activeCanvas.upgradePanel.gameObject.activeInHierarchy) {
				ActivateAlerts(false);
			} else {
				ActivateAlerts(true);
			}
		}

		private void ActivateAlerts(bool upgradeButton) {
			openUpgradeInstance.isActive = upgradeButton;
		}

		public override void RemoveAlerts() {
			if (openUpgradeInstance != null) { openUpgradeInstance.StopAlert(); }
		}
	}

}
