/*
 * Guides the player into one cave. CreateAlerts spawns a HUD alert on that cave's shortcut button
 * and a world alert on a target inside the cave, then hides both. UpdateAlerts shows the shortcut
 * alert whenever a different cave or no cave is selected, and the inside alert once this cave is
 * selected.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game {
public class GuideStep_InsideAlert : GuideStep_Base {
	[SerializeField] private AlertVisual alertPrefab;

	[Header("ShortcutButton")]
	[SerializeField] Cave cave;
	public Translation shortcutDescriptionTran;

	[Header("Inside Transform")]
	[SerializeField] GameObject insideGameObject;
	public Translation insideDescriptionTran;

	private LevelHub Hub { get => LevelHub.Instance; }

	private AlertVisual shortcutAlertInstance;
	private AlertVisual insideAlertInstance;

	public override void CreateAlerts() {
		if (shortcutAlertInstance == null) {
			var shortcut = Hub.uiLogic.activeCanvas.shortcutsPanel.GetCaveShortcut(this.cave);
            shortcutAlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.hud, shortcut.gameObject, AlertTime.repeatAlert, shortcutDescriptionTran.GetText(), true);
		}

		if (insideAlertInstance == null) {
            insideAlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.world, insideGameObject, AlertTime.repeatAlert, insideDescriptionTran.GetText(), true);
		}

		this.ActivateAlerts(false, false);
	}

	public override void UpdateAlerts() {
		if (Hub.cavesLogic.selectedCave != cave) {
			this.ActivateAlerts(true, false);
		} else {
			this.ActivateAlerts(false, true);
		}
	}

	/// <summary>
	/// Both alerts are used without null checks, so CreateAlerts must run before the first
	/// UpdateAlerts.
	/// </summary>
	private void ActivateAlerts(bool shortcutButton, bool insideMarker) {
		this.shortcutAlertInstance.isActive = shortcutButton;
		this.insideAlertInstance.isActive = insideMarker;
	}

	public override void RemoveAlerts() {
		if (this.shortcutAlertInstance != null) {
			this.shortcutAlertInstance.StopAlert();
		}

		if (this.insideAlertInstance != null) {
			this.insideAlertInstance.StopAlert();
		}
	}
}
}
