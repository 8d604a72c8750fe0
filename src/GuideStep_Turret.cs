/*
 * Walks the player through changing a friendly small turret in one cave to a configured spec,
 * highlighting one step at a time: the cave shortcut, the turret in the world, the build button,
 * the turret choice button and the accept button. CreateAlerts spawns any missing alert, finds the
 * first friendly non-big turret among the cave's structures, and starts all five alerts hidden.
 * UpdateAlerts then picks the single active alert from the current cave selection and open panels,
 * and RemoveAlerts stops whatever was spawned.
 */
using UnityEngine;

namespace Game {
	public class GuideStep_Turret : GuideStep_Base {
		[SerializeField] private AlertVisual alertPrefab = null;

		[Header("ShortcutButton")]
		[SerializeField] private Cave cave = null;
		public Translation shortcutDescriptionTran = null;

		[Header("Turret Marker")]
		public Translation turretAlertDescriptionTran = null;

		[Header("Build Button")]
		[SerializeField] private GameObject buildButton = null;
		public Translation buildButtonAlertDescriptionTran = null;

		[Header("Turret Button")]
		[SerializeField] private TurretButton turretButton = null;
		[SerializeField] private TurretSpec turretSpec = null;
		public Translation turretButtonAlertDescriptionTran = null;

		[Header("Turret Accept Button")]
		[SerializeField] private GameObject turretAcceptButton = null;
		public Translation turretAcceptAlertDescriptionTran = null;

		private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

		/// <summary>
		/// Set by CreateAlerts to the first matching turret in the cave; UpdateAlerts reads its
		/// spec, so it must be found before updates begin.
		/// </summary>
		private Turret turret = null;
		private AlertVisual shortcutAlertInstance = null;
		private AlertVisual turretAlertInstance = null;
		private AlertVisual buildAlertInstance = null;
		private AlertVisual turretButtonAlertInstance = null;
		private AlertVisual turretAcceptAlertInstance = null;

		public override void CreateAlerts() {


			if (shortcutAlertInstance == null) {
				ShortcutButton shortcutButton = Hub.uiLogic.activeCanvas.shortcutsPanel.GetCaveShortcut(cave);
				shortcutAlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.hud, shortcutButton.gameObject, AlertTime.repeatAlert, shortcutDescriptionTran.GetText(), true);
			}

			if (turretAlertInstance == null) {
				// Only the first matching structure gets a marker; if none matches, turret and the
				// marker alert stay null.
				foreach (Structure structure in cave.data.structures) {
					if (structure is Turret turretInCave && turretInCave.friendly == true && turretInCave.bigTurret == false) {
						turret = turretInCave;
						turretAlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.world, turret.gameObject, AlertTime.repeatAlert, turretAlertDescriptionTran.GetText(), true);
						break;
					}
				}
			}

			if (buildAlertInstance == null) {
				buildAlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.front, buildButton, AlertTime.repeatAlert, buildButtonAlertDescriptionTran.GetText(), true);

			}
			if (turretButtonAlertInstance == null) {
				turretButtonAlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.front, turretButton.gameObject, AlertTime.repeatAlert, turretButtonAlertDescriptionTran.GetText(), true);
			}
			if (turretAcceptAlertInstance == null) {
				turretAcceptAlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.front, turretAcceptButton, AlertTime.repeatAlert, turretAcceptAlertDescriptionTran.GetText(), true);
			}


			ActivateAlerts(false, false, false, false, false);
		}

		public override void UpdateAlerts() {
			// The checks run in priority order: once the turret already carries the target spec,
			// every alert is hidden; otherwise, outside the target cave only the shortcut shows.
			if (turret.turretSpec == turretSpec) {
				ActivateAlerts(false, false, false, false, false);
			} else if (Hub.cavesLogic.selectedCave != cave) {
				ActivateAlerts(true, false, false, false, false);
			} else if (Hub.uiLogic.activeCanvas.buildStructurePanel.gameObject.activeInHierarchy && Hub.uiLogic.activeCanvas.buildStructurePanel.structure == turret) {
				// While the build panel is open for this turret, only the build button is
				// highlighted.
				ActivateAlerts(false, false, true, false, false);
			} else if (Hub.uiLogic.activeCanvas.turretPanel.gameObject.activeInHierarchy && Hub.uiLogic.activeCanvas.turretPanel.selected == turret) {
				// With the turret panel open on this turret, the accept button is highlighted once
				// the target spec is chosen, and the turret button before that.
				if (Hub.uiLogic.activeCanvas.turretPanel.selectedSpec == turretSpec) {
					ActivateAlerts(false, false, false, false, true);
				} else {
					ActivateAlerts(false, false, false, true, false);
				}
			} else {
				// In the right cave with neither panel open for this turret, the world marker is
				// shown so the player picks the turret.
				ActivateAlerts(false, true, false, false, false);
			}
		}

		private void ActivateAlerts(bool shortcutButton, bool turretMarker, bool buildButton, bool turretButton, bool acceptButton) {
			shortcutAlertInstance.isActive = shortcutButton;
			turretAlertInstance.isActive = turretMarker;
			buildAlertInstance.isActive = buildButton;
			turretButtonAlertInstance.isActive = turretButton;
			turretAcceptAlertInstance.isActive = acceptButton;
		}

		/// <summary>
		/// Each alert is stopped only if it was spawned; the references are kept, so a later
		/// CreateAlerts call does not respawn them.
		/// </summary>
		public override void RemoveAlerts() {
			if (shortcutAlertInstance != null) { shortcutAlertInstance.StopAlert(); }
			if (turretAlertInstance != null) { turretAlertInstance.StopAlert(); }
			if (buildAlertInstance != null) { buildAlertInstance.StopAlert(); }
			if (turretButtonAlertInstance != null) { turretButtonAlertInstance.StopAlert(); }
			if (turretAcceptAlertInstance != null) { turretAcceptAlertInstance.StopAlert(); }
		}
	}

}
