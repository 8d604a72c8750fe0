/*
 * Guides the player to one cave and then to its first forge marker that has no built forge yet.
 * CreateAlerts spawns a HUD alert on the cave's shortcut and a world alert on that marker, then
 * hides both. UpdateAlerts shows the shortcut while another cave, or none, is selected. It hides
 * everything while this marker's build panel or its forge panel is open, or once the forge has a
 * non-empty spec; otherwise it shows the marker alert.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game {
public class GuideStep_Forge : GuideStep_Base {
	[SerializeField] private AlertVisual alertPrefab;

	[Header("ShortcutButton")]
	[SerializeField] Cave cave;
	public Translation shortcutDescriptionTran;

	[Header("Forge Marker")]
	public Translation forgeAlertDescriptionTran;
	/// <summary>
	/// The marker chosen in CreateAlerts. It stays null if every marker already had a forge when
	/// the search ran.
	/// </summary>
	private ForgeMarker forgeMarker;

	private LevelHub Hub { get => LevelHub.Instance; }

	private AlertVisual shortcutAlertInstance;
	private AlertVisual forgeAlertInstance;

	public override void CreateAlerts() {
		if (shortcutAlertInstance == null) {
			var shortcut = Hub.uiLogic.activeCanvas.shortcutsPanel.GetCaveShortcut(this.cave);
            shortcutAlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.hud, shortcut.gameObject, AlertTime.repeatAlert, shortcutDescriptionTran.GetText(), true);
		}

		if (forgeAlertInstance == null) {
			// The loop variable shadows the field, which is why the assignment uses this.
			foreach (ForgeMarker forgeMarker in cave.data.forgeMarkers) {
				if (forgeMarker.builtForge == null) {
					this.forgeMarker = forgeMarker;
					forgeAlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.world, forgeMarker.gameObject, AlertTime.repeatAlert, forgeAlertDescriptionTran.GetText(), true);
					break;
				}
			}
		}

		this.ActivateAlerts(false, false);
	}

	public override void UpdateAlerts() {
		if (Hub.cavesLogic.selectedCave != cave) {
			this.ActivateAlerts(true, false);
		} else if (Hub.uiLogic.activeCanvas.buildForgePanel.gameObject.activeInHierarchy && Hub.uiLogic.activeCanvas.buildForgePanel.selected == forgeMarker) {
			this.ActivateAlerts(false, false);
		} else if (Hub.uiLogic.activeCanvas.forgePanel.gameObject.activeInHierarchy && forgeMarker != null && Hub.uiLogic.activeCanvas.forgePanel.selected == forgeMarker.builtForge) {
			this.ActivateAlerts(false, false);
		} else if (forgeMarker != null && forgeMarker.builtForge != null && forgeMarker.builtForge.forgeSpec != null && forgeMarker.builtForge.forgeSpec != Hub.forgeSpecs.empty) {
			this.ActivateAlerts(false, false);
		} else {
			this.ActivateAlerts(false, true);
		}
	}

	/// <summary>
	/// The forge alert can be null when no unbuilt marker was found, so only it is checked.
	/// </summary>
	private void ActivateAlerts(bool shortcutButton, bool forgeMarker) {
		this.shortcutAlertInstance.isActive = shortcutButton;
		if (this.forgeAlertInstance != null) {
			this.forgeAlertInstance.isActive = forgeMarker;
		}
	}

	public override void RemoveAlerts() {
		if (this.shortcutAlertInstance != null) {
			this.shortcutAlertInstance.StopAlert();
		}

		if (this.forgeAlertInstance != null) {
			this.forgeAlertInstance.StopAlert();
		}
	}
}
}
