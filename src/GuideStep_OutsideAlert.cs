/*
 * Guides the player between the outside view and the caves. CreateAlerts spawns a world alert on
 * the outside target and a HUD alert on the map button, then hides both. UpdateAlerts shows the
 * world alert while no cave is selected and the map button alert while any cave is selected.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game {
public class GuideStep_OutsideAlert : GuideStep_Base {
	[SerializeField] private AlertVisual alertPrefab;

	[Header("Map Button")]
	[SerializeField] MapButton mapButton;
	public Translation mapButtonDescriptionTran;

	[Header("Outside Transform")]
	[SerializeField] GameObject outsideGameObject;
	public Translation outsideDescriptionTran;

	private LevelHub Hub { get => LevelHub.Instance; }

	private AlertVisual mapButtonAlertInstance;

	private AlertVisual outsideAlertInstance;

	public override void CreateAlerts() {
		if (outsideAlertInstance == null) {
            outsideAlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.world, outsideGameObject, AlertTime.repeatAlert, outsideDescriptionTran.GetText(), true);
		}

		if (mapButtonAlertInstance == null) {
            mapButtonAlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.hud, mapButton.gameObject, AlertTime.repeatAlert, mapButtonDescriptionTran.GetText(), true);
		}

		this.ActivateAlerts(false, false);
	}

	public override void UpdateAlerts() {
		if (Hub.cavesLogic.selectedCave == null) {
            this.ActivateAlerts(true, false);
		} else {
			this.ActivateAlerts(false, true);
		}
	}

	/// <summary>
	/// The parameter named mapButton hides the serialized field of the same name inside this
	/// method. Both alerts must already exist.
	/// </summary>
	private void ActivateAlerts(bool caveMarker, bool mapButton) {
		this.outsideAlertInstance.isActive = caveMarker;
		this.mapButtonAlertInstance.isActive = mapButton;
	}

	public override void RemoveAlerts() {
		if (this.outsideAlertInstance != null) {
			this.outsideAlertInstance.StopAlert();
		}

		if (this.mapButtonAlertInstance != null) {
			this.mapButtonAlertInstance.StopAlert();
		}
	}
}
}
