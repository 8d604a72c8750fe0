/*
 * Guides the player to a cave and to its first friendly big turret numbered 1 until that turret
 * gets a non-empty spec. CreateAlerts spawns a HUD alert on the cave's shortcut and a world alert
 * on the turret, then hides both. UpdateAlerts checks the turret's spec first, then which cave is
 * selected, then whether the turret panel is showing that turret.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game {
public class GuideStep_Siegers : GuideStep_Base {
	[SerializeField] private AlertVisual alertPrefab;

	[Header("ShortcutButton")]
	[SerializeField] Cave cave;
	public Translation shortcutDescriptionTran;

	[Header("Turret Marker")]
	public Translation turretAlertDescriptionTran;
	private Turret turret;

	private LevelHub Hub { get => LevelHub.Instance; }

	private AlertVisual shortcutAlertInstance;

    private AlertVisual turretAlertInstance;

	public override void CreateAlerts() {
		if (shortcutAlertInstance == null) {
			var shortcut = Hub.uiLogic.activeCanvas.shortcutsPanel.GetCaveShortcut(this.cave);
            shortcutAlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.hud, shortcut.gameObject, AlertTime.repeatAlert, shortcutDescriptionTran.GetText(), true);
		}

		if (turretAlertInstance == null) {
			foreach (Structure structure in cave.data.structures) {
				if (structure is Turret bigTurret && bigTurret.friendly && bigTurret.bigTurret && bigTurret.turretNumber == 1) {
					this.turret = bigTurret;
					turretAlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.world, turret.gameObject, AlertTime.repeatAlert, turretAlertDescriptionTran.GetText(), true);
					break;
				}
			}
		}

		this.ActivateAlerts(false, false);
	}

	public override void UpdateAlerts() {
		// The spec check comes first, so once the turret is given a non-empty spec both alerts
		// stay hidden even outside the cave. This reads turret directly, so CreateAlerts must have
		// found one.
		if (turret.turretSpec != null && turret.turretSpec != Hub.turretSpecs.empty) {
			this.ActivateAlerts(false, false);
		} else if (Hub.cavesLogic.selectedCave != cave) {
			this.ActivateAlerts(true, false);
		} else if (Hub.uiLogic.activeCanvas.turretPanel.gameObject.activeInHierarchy && Hub.uiLogic.activeCanvas.turretPanel.selected == turret) {
			this.ActivateAlerts(false, false);
		} else {
			this.ActivateAlerts(false, true);
		}
	}

	private void ActivateAlerts(bool shortcutButton, bool turretMarker) {
		this.shortcutAlertInstance.isActive = shortcutButton;
		this.turretAlertInstance.isActive = turretMarker;
	}

	public override void RemoveAlerts() {
		if (this.shortcutAlertInstance != null) {
			this.shortcutAlertInstance.StopAlert();
		}

		if (this.turretAlertInstance != null) {
			this.turretAlertInstance.StopAlert();
		}
	}
}
}
