/*
 * Shows a single HUD alert on the configured object as soon as CreateAlerts runs. UpdateAlerts
 * does nothing, so the alert stays visible until RemoveAlerts stops it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game {
public class GuideStep_HudAlert : GuideStep_Base {
	[SerializeField] private AlertVisual alertPrefab;

	[Header("Button")]
	[SerializeField] GameObject hudGameObject;
	public Translation hudDescriptionTran;

	private LevelHub Hub { get => LevelHub.Instance; }

	private AlertVisual hudAlertInstance;

	public override void CreateAlerts() {
		if (hudAlertInstance == null) {
            hudAlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.hud, hudGameObject, AlertTime.repeatAlert, hudDescriptionTran.GetText(), true);
			hudAlertInstance.isActive = true;
		}
	}

	public override void UpdateAlerts() {

	}

	public override void RemoveAlerts() {
		if (this.hudAlertInstance != null) {
			this.hudAlertInstance.StopAlert();
		}
	}
}
}
