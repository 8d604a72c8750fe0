/*
 * Guides the player to a cave, then to its first friendly big turret numbered 1, then to a rune
 * slot button. CreateAlerts spawns all three alerts and leaves them hidden. UpdateAlerts shows the
 * shortcut while another cave is selected and hides everything while the rune or rune upgrade
 * panel is open. It shows the rune slot alert while the turret panel shows that turret, and
 * otherwise the turret marker.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game {
public class GuideStep_Runes : GuideStep_Base {
	[SerializeField] private AlertVisual alertPrefab;

	[Header("ShortcutButton")]
	[SerializeField] Cave cave;
	public Translation shortcutDescriptionTran;

	[Header("Turret Marker")]
	public Translation turretAlertDescriptionTran;
	private Turret turret;

	[Header("Rune Button")]
	public RuneSlotButton runeSlotButton;
	public Translation runeButtonAlertDescriptionTran;

	public RunePanel runePanel;
	public RuneUpgradePanel runeUpgradePanel;

	private LevelHub Hub { get => LevelHub.Instance; }

	private AlertVisual shortcutAlertInstance;

    private AlertVisual turretAlertInstance;

	private AlertVisual runeButtonAlertInstance;

	public override void CreateAlerts() {
		if (shortcutAlertInstance == null) {
			var shortcut = Hub.uiLogic.activeCanvas.shortcutsPanel.GetCaveShortcut(this.cave);
            shortcutAlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.hud, shortcut.gameObject, AlertTime.repeatAlert, shortcutDescriptionTran.GetText(), true);
		}

		if (turretAlertInstance == null) {
			foreach (Structure structure in cave.data.structures) {
				// Picks the first structure that is a friendly big turret with turretNumber 1.
				// Later matches are ignored because of the break.
				if (structure is Turret bigTurret && bigTurret.friendly && bigTurret.bigTurret && bigTurret.turretNumber == 1) {
					this.turret = bigTurret;
					turretAlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.world, turret.gameObject, AlertTime.repeatAlert, turretAlertDescriptionTran.GetText(), true);
					break;
				}
			}
		}

		if (runeButtonAlertInstance == null) {
			runeButtonAlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.front, runeSlotButton.gameObject, AlertTime.repeatAlert, runeButtonAlertDescriptionTran.GetText(), true);
		}

		this.ActivateAlerts(false, false, false);
	}

	public override void UpdateAlerts() {
		if (Hub.cavesLogic.selectedCave != cave) {
			this.ActivateAlerts(true, false, false);
		} else if (runeUpgradePanel.gameObject.activeInHierarchy || runePanel.gameObject.activeInHierarchy) {
			ActivateAlerts(false, false, false);
		} else if (Hub.uiLogic.activeCanvas.turretPanel.gameObject.activeInHierarchy && Hub.uiLogic.activeCanvas.turretPanel.selected == turret) {
			this.ActivateAlerts(false, false, true);
		} else {
			this.ActivateAlerts(false, true, false);
		}
	}

	/// <summary>
	/// All three alerts are written without null checks, so each must have been spawned by
	/// CreateAlerts.
	/// </summary>
	private void ActivateAlerts(bool shortcutButton, bool turretMarker, bool runeSlotButton) {
		this.shortcutAlertInstance.isActive = shortcutButton;
		this.turretAlertInstance.isActive = turretMarker;
		this.runeButtonAlertInstance.isActive = runeSlotButton;
	}

	public override void RemoveAlerts() {
		if (this.shortcutAlertInstance != null) {
			this.shortcutAlertInstance.StopAlert();
		}

		if (this.turretAlertInstance != null) {
			this.turretAlertInstance.StopAlert();
		}

		if (this.runeButtonAlertInstance != null) {
			this.runeButtonAlertInstance.StopAlert();
		}
	}
}
}
