/*
 * Drives the tutorial step that guides the player through starting an expedition and placing units
 * for its first battle. CreateAlerts spawns the alerts it needs and leaves them all hidden.
 * UpdateAlerts re-runs CreateAlerts every time and then shows exactly one group of alerts, based
 * on which panel is open and whether a cave is selected. ActivateAlerts is the one place that
 * switches visibility. RemoveAlerts stops every alert and destroys the tile anchors this class
 * instantiated.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Game {
public class GuideStep_Expedition : GuideStep_Base {
	/// <summary>
	/// Instantiated once per tile alert, so each tile alert has its own GameObject placed over the
	/// battle image to attach to.
	/// </summary>
	[SerializeField] private AlertVisual alertPrefab;
	[SerializeField] private GameObject anchorPrefab;

	[Header("Map Button")]
	[SerializeField] MapButton mapButton;
	public Translation mapButtonDescriptionTran;

	[Header("Outside Transform")]
	[SerializeField] Expedition expedition;
	public Translation expeditionDescriptionTran;

	[Header("Expedition Start")]
	[SerializeField] InputListener startExpeditionButton;
	public Translation startExpeditionAlertDescriptionsTran;

	[Header("Expedition Battle")]
	[SerializeField] int count;
	[SerializeField] ExpeditionBattleGroupPanel battleGroupPanel;
	public List<Translation> benchTileAlertDescriptionsTran;
	public List<Translation> startTileAlertDescriptionsTran;
	public Translation startButtonDescriptionTran;

	private LevelHub Hub { get => LevelHub.Instance; }

    private AlertVisual mapButtonAlertInstance;

    private AlertVisual expeditionAlertInstance;

	private AlertVisual startExpeditionAlertInstance;
	private List<GameObject> benchTileAlertAnchors;
	private List<AlertVisual> benchTileAlertInstances;
	private List<GameObject> startTileAlertAnchors;
	private List<AlertVisual> startTileAlertInstances;
	private AlertVisual startButtonAlertInstance;

	/// <summary>
	/// Every spawn is guarded by a null check, so repeated calls never duplicate alerts. Each
	/// missing alert is created on the first call that can reach its target.
	/// </summary>
	public override void CreateAlerts() {
		if (expeditionAlertInstance == null) {
            expeditionAlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.world, expedition.gameObject, AlertTime.repeatAlert, expeditionDescriptionTran.GetText(), true);
		}

		if (mapButtonAlertInstance == null) {
            mapButtonAlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.hud, mapButton.gameObject, AlertTime.repeatAlert, mapButtonDescriptionTran.GetText(), true);
		}

		if (startExpeditionAlertInstance == null) {
			startExpeditionAlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.front, startExpeditionButton.GetParent(), AlertTime.repeatAlert, startExpeditionAlertDescriptionsTran.GetText(), true);
		}

		// Battle alerts are built only while the battle panel is open, the battle has not started
		// and a battle exists. Otherwise the lists stay null and a later call tries again.
		if (battleGroupPanel.gameObject.activeInHierarchy && !battleGroupPanel.battleStarted) {
			ExpeditionBattle battle = battleGroupPanel.expeditionBattle;
			if (battle != null) {
				if (startButtonAlertInstance == null) {
					startButtonAlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.front, battleGroupPanel.fightInputListener.GetParent(), AlertTime.repeatAlert, startButtonDescriptionTran.GetText(), true);
				}

				if (benchTileAlertInstances == null) {
					benchTileAlertAnchors = new List<GameObject>();
					benchTileAlertInstances = new List<AlertVisual>();
					for (int i = 0; i < this.count; i++) {
						GameObject anchor = GameObject.Instantiate(anchorPrefab, battleGroupPanel.renderTextureImage.transform);
						// GetUIPosition turns the tile's world position into a point on the
						// render-texture image, so the anchor sits over the tile as it is drawn in
						// the UI.
						anchor.transform.position = battleGroupPanel.renderTextureImage.GetUIPosition(battle.battleGrid.bench[i].transform.position);
						AlertVisual alert = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.front, anchor, AlertTime.repeatAlert, benchTileAlertDescriptionsTran[i].GetText(), true);
						// Clamping is switched off for each tile alert.
						alert.shouldClamp = false;
						benchTileAlertInstances.Add(alert);
						benchTileAlertAnchors.Add(anchor);
					}
				}

				if (startTileAlertInstances == null) {
					startTileAlertAnchors = new List<GameObject>();
					startTileAlertInstances = new List<AlertVisual>();
					for (int i = 0; i < this.count; i++) {
						GameObject anchor = GameObject.Instantiate(anchorPrefab, battleGroupPanel.renderTextureImage.transform);
						anchor.transform.position = battleGroupPanel.renderTextureImage.GetUIPosition(battle.battleGrid.workerStartTiles[i].transform.position);
						AlertVisual alert = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.front, anchor, AlertTime.repeatAlert, startTileAlertDescriptionsTran[i].GetText(), true);
						alert.shouldClamp = false;
						startTileAlertInstances.Add(alert);
						startTileAlertAnchors.Add(anchor);
					}
				}
			}
		}

		// Leaves every alert hidden. UpdateAlerts picks which one to show straight after this
		// call.
		this.ActivateAlerts(false, false, false, false);
	}

	/// <summary>
	/// Checks run in priority order. With the expedition panel open, the start expedition alert
	/// shows first if its button is usable, then the battle alerts; with the panel closed, the map
	/// button alert shows while a cave is selected, and the world expedition marker shows when none
	/// is.
	/// </summary>
	public override void UpdateAlerts() {
		this.CreateAlerts();

        if (Hub.uiLogic.activeCanvas.expeditionPanel.gameObject.activeInHierarchy) {
			if (startExpeditionButton.gameObject.activeInHierarchy && startExpeditionButton.IsInteractable()) {
				this.ActivateAlerts(false, false, true, false);			
			} else if (battleGroupPanel.gameObject.activeInHierarchy && !battleGroupPanel.battleStarted) {
				this.ActivateAlerts(false, false, false, true);
			} else {
				this.ActivateAlerts(false, false, false, false);
			}
		} else if (Hub.cavesLogic.selectedCave != null) {
            this.ActivateAlerts(false, true, false, false);
		} else {
            this.ActivateAlerts(true, false, false, false);
		}
	}

	/// <summary>
	/// The first three alerts are written without null checks, so CreateAlerts must have run first.
	/// The battle alerts may still be null and are checked.
	/// </summary>
	private void ActivateAlerts(bool expeditionMarker, bool mapMarker, bool startExpedition, bool battleAlerts) {
		this.expeditionAlertInstance.isActive = expeditionMarker;
		this.mapButtonAlertInstance.isActive = mapMarker;
		this.startExpeditionAlertInstance.isActive = startExpedition;

		if (battleAlerts) {
			ExpeditionBattle battle = battleGroupPanel.expeditionBattle;
			if (battle != null) {
				// Worked example with count 3 and one unit placed: units is 1, so only tile alert
				// 1 can light. It is the bench alert while no tile is selected and the start-tile
				// alert once a tile is selected. At 3 units, no index matches and only the start
				// button alert shows.
				int units = battle.battleUnits.GetTotalUnitsOnField(true);
				if (this.startButtonAlertInstance != null) {
					this.startButtonAlertInstance.isActive = units >= this.count;
				}

				if (benchTileAlertInstances != null) {
					for (int i = 0; i < this.count; i++) {
						this.benchTileAlertInstances[i].isActive = i == units && battle.battleGrid.selectedTile == null;
					}
				}

				if (startTileAlertInstances != null) {
					for (int i = 0; i < this.count; i++) {
						this.startTileAlertInstances[i].isActive = i == units && battle.battleGrid.selectedTile != null;
					}
				}
			}
		} else {
			if (this.startButtonAlertInstance != null) {
				this.startButtonAlertInstance.isActive = false;
			}

			if (benchTileAlertInstances != null) {
				for (int i = 0; i < this.count; i++) {
					this.benchTileAlertInstances[i].isActive = false;
				}
			}

			if (startTileAlertInstances != null) {
				for (int i = 0; i < this.count; i++) {
					this.startTileAlertInstances[i].isActive = false;
				}
			}
		}
	}

	/// <summary>
	/// Alerts are only stopped, but the anchors are destroyed because this class instantiated them.
	/// </summary>
	public override void RemoveAlerts() {
		if (this.expeditionAlertInstance != null) {
			this.expeditionAlertInstance.StopAlert();
		}

		if (this.mapButtonAlertInstance != null) {
			this.mapButtonAlertInstance.StopAlert();
		}

		if (this.startExpeditionAlertInstance != null) {
			this.startExpeditionAlertInstance.StopAlert();
		}

		if (this.startButtonAlertInstance != null) {
			this.startButtonAlertInstance.StopAlert();
		}

		if (this.benchTileAlertInstances != null) {
			foreach (AlertVisual alert in this.benchTileAlertInstances) {
				alert.StopAlert();
			}
		}

		if (this.benchTileAlertAnchors != null) {
			foreach (GameObject anchor in this.benchTileAlertAnchors) {
				GameObject.Destroy(anchor);
			}
		}

		if (this.startTileAlertInstances != null) {
			foreach (AlertVisual alert in this.startTileAlertInstances) {
				alert.StopAlert();
			}
		}

		if (this.startTileAlertAnchors != null) {
			foreach (GameObject anchor in this.startTileAlertAnchors) {
				GameObject.Destroy(anchor);
			}
		}
	}
}
}
