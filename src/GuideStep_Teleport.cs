/*
 * Guides the player between two cave shortcut buttons on the HUD, giving each button its own
 * repeating alert. CreateAlerts spawns any missing alert and starts both hidden. UpdateAlerts then
 * shows exactly one of them based on the selected cave, and RemoveAlerts stops whichever exist.
 * UpdateAlerts needs CreateAlerts to have run first, since ActivateAlerts dereferences both
 * instances without a null check.
 */
using UnityEngine;

namespace Game {
	public class GuideStep_Teleport : GuideStep_Base {

		[SerializeField] private AlertVisual alertPrefab = null;

		[Header("ShortcutButton1")]
		[SerializeField] private Cave cave1 = null;
		public Translation shortcut1DescriptionTran = null;

		[Header("ShortcutButton2")]
		[SerializeField] private Cave cave2 = null;
		public Translation shortcut2DescriptionTran = null;

		private AlertVisual shortcut1AlertInstance = null;
		private AlertVisual shortcut2AlertInstance = null;

		private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

		public override void CreateAlerts() {
			// The null checks let CreateAlerts run again without spawning duplicate alerts.
			if (shortcut1AlertInstance == null) {
				ShortcutButton shortcutButton = Hub.uiLogic.activeCanvas.shortcutsPanel.GetCaveShortcut(cave1);
				shortcut1AlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.hud, shortcutButton.gameObject, AlertTime.repeatAlert, shortcut1DescriptionTran.GetText(), true);
			}
			if (shortcut2AlertInstance == null) {
				ShortcutButton shortcutButton = Hub.uiLogic.activeCanvas.shortcutsPanel.GetCaveShortcut(cave2);
				shortcut2AlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.hud, shortcutButton.gameObject, AlertTime.repeatAlert, shortcut2DescriptionTran.GetText(), true);
			}
			ActivateAlerts(false, false);
		}

		public override void UpdateAlerts() {
			// With no cave selected, or cave2 selected, the first shortcut is highlighted; any
			// other selection, including cave1, highlights the second.
			if (Hub.cavesLogic.selectedCave == null || Hub.cavesLogic.selectedCave == cave2) {
				ActivateAlerts(true, false);
			} else {
				ActivateAlerts(false, true);
			}
		}

		private void ActivateAlerts(bool shortcut1Button, bool shortcut2Button) {
			shortcut1AlertInstance.isActive = shortcut1Button;
			shortcut2AlertInstance.isActive = shortcut2Button;
		}

		public override void RemoveAlerts() {
			if (shortcut1AlertInstance != null) { shortcut1AlertInstance.StopAlert(); }
			if (shortcut2AlertInstance != null) { shortcut2AlertInstance.StopAlert(); }
		}
	}

}
