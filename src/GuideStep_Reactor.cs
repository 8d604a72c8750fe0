/*
 * Guides the player to one cave and then to its reactor. CreateAlerts spawns a HUD alert on the
 * cave's shortcut and a world alert on the cave's reactor, and remembers that reactor.
 * UpdateAlerts shows the shortcut while another cave, or none, is selected. It hides both alerts
 * while the reactor panel shows this reactor or once the reactor has a non-empty spec; otherwise
 * it shows the reactor alert.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game {
public class GuideStep_Reactor : GuideStep_Base {
	[SerializeField] private AlertVisual alertPrefab;

	[Header("ShortcutButton")]
	[SerializeField] Cave cave;
	public Translation shortcutDescriptionTran;

	[Header("Reactor Marker")]
	public Translation reactorAlertDescriptionTran;
	private Reactor reactor;

	private LevelHub Hub { get => LevelHub.Instance; }

    private AlertVisual shortcutAlertInstance;

    private AlertVisual reactorAlertInstance;

	public override void CreateAlerts() {
		if (shortcutAlertInstance == null) {
			var shortcut = Hub.uiLogic.activeCanvas.shortcutsPanel.GetCaveShortcut(this.cave);
            shortcutAlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.hud, shortcut.gameObject, AlertTime.repeatAlert, shortcutDescriptionTran.GetText(), true);
		}

		if (reactorAlertInstance == null) {
			// Cached here because UpdateAlerts compares against it and reads its spec, so
			// CreateAlerts must run before any update.
			reactor = cave.data.reactor;
			reactorAlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.world, reactor.gameObject, AlertTime.repeatAlert, reactorAlertDescriptionTran.GetText(), true);
		}

		this.ActivateAlerts(false, false);
	}

	public override void UpdateAlerts() {
		if (Hub.cavesLogic.selectedCave != cave) {
			this.ActivateAlerts(true, false);
		} else if ((Hub.uiLogic.activeCanvas.reactorPanel.gameObject.activeInHierarchy && Hub.uiLogic.activeCanvas.reactorPanel.selected == reactor) || (reactor.reactorSpec != null && reactor.reactorSpec != Hub.reactorSpecs.empty)) {
			this.ActivateAlerts(false, false);
		} else {
			this.ActivateAlerts(false, true);
		}
	}

	private void ActivateAlerts(bool shortcutButton, bool reactorMarker) {
		this.shortcutAlertInstance.isActive = shortcutButton;
		this.reactorAlertInstance.isActive = reactorMarker;
	}

	public override void RemoveAlerts() {
		if (this.shortcutAlertInstance != null) {
			this.shortcutAlertInstance.StopAlert();
		}

		if (this.reactorAlertInstance != null) {
			this.reactorAlertInstance.StopAlert();
		}
	}
}
}
