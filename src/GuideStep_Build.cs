/*
 * Guides a build-then-task sequence in one cave using eight alerts: the HUD shortcut, three world
 * alerts on target tiles found by GuideMarker id, a front alert on the build button, a world alert
 * on an area's marker, and front alerts on the area task and accept buttons. UpdateAlerts
 * recreates any missing alert and then lights at most one. It shows the shortcut when another cave
 * is selected and the task chain once the marker tile belongs to an area. Otherwise it shows the
 * first target tile that is not yet a wall, or the build button while the build panel is open on
 * that tile.
 */
using UnityEngine;

namespace Game
{
	public class GuideStep_Build : GuideStep_Base
	{
		[SerializeField] private AlertVisual alertPrefab;

		[Header("ShortcutButton")]
		[SerializeField] private Cave cave;
		public Translation shortcutDescriptionTran;

		[Header("Build1")]
		[SerializeField] private string build1GuideMarkerId = "";
		public Translation build1DescriptionTran;

		[Header("Build2")]
		[SerializeField] private string build2GuideMarkerId = "";
		public Translation build2DescriptionTran;

		[Header("Build3")]
		[SerializeField] private string build3GuideMarkerId = "";
		public Translation build3DescriptionTran;

		[Header("Build Button")]
		[SerializeField] private GameObject buildButton;
		public Translation buildButtonDescriptionTran;

		[Header("Task Marker")]
		[SerializeField] private string taskGuideMarkerId = "";
		public Translation taskAlertDescriptionTran;

		[Header("Task Button")]
		[SerializeField] private AreaTaskButton taskButton;
		[SerializeField] private AreaTaskSpec areaTaskSpec;
		public Translation taskButtonAlertDescriptionTran;

		[Header("Task Accept Button")]
		[SerializeField] private GameObject taskAcceptButton;
		public Translation taskAcceptAlertDescriptionTran;

		/// <summary>
		/// This is the tile under the task guide marker. Once it belongs to an area, UpdateAlerts
		/// switches from the build chain to the task chain.
		/// </summary>
		private Tile areaTile;
		private Tile tile1;
		private Tile tile2;
		private Tile tile3;

		private AlertVisual m_ShortcutAlertInstance;
		private AlertVisual m_Build1AlertInstance;
		private AlertVisual m_Build2AlertInstance;
		private AlertVisual m_Build3AlertInstance;
		private AlertVisual buildButtonAlertInstance;

		private AlertVisual taskAlertInstance;
		private AlertVisual taskButtonAlertInstance;
		private AlertVisual taskAcceptAlertInstance;



		private LevelHub Hub { get { return LevelHub.Instance; } }

		public override void CreateAlerts()
		{
			if (m_ShortcutAlertInstance == null)
			{
				ShortcutButton shortcutButton = Hub.uiLogic.activeCanvas.shortcutsPanel.GetCaveShortcut(cave);
				m_ShortcutAlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.hud, shortcutButton.gameObject, AlertTime.repeatAlert, shortcutDescriptionTran.GetText());
			}

			if (m_Build1AlertInstance == null)
			{
				foreach (var guideMarker in cave.transform.GetComponentsInChildren<GuideMarker>(true))
				{
					if (guideMarker.id == build1GuideMarkerId)
					{
						tile1 = cave.tileMap.GetTileAtPos(guideMarker.transform.position);
						m_Build1AlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.world, tile1.gameObject, AlertTime.repeatAlert, build1DescriptionTran.GetText());
						break;
					}
				}
			}

			if (m_Build2AlertInstance == null)
			{
				foreach (var guideMarker in cave.transform.GetComponentsInChildren<GuideMarker>(true))
				{
					if (guideMarker.id == build2GuideMarkerId)
					{
						tile2 = cave.tileMap.GetTileAtPos(guideMarker.transform.position);
						m_Build2AlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.world, tile2.gameObject, AlertTime.repeatAlert, build2DescriptionTran.GetText());
						break;
					}
				}
			}

			if (m_Build3AlertInstance == null)
			{
				foreach (var guideMarker in cave.transform.GetComponentsInChildren<GuideMarker>(true))
				{
					if (guideMarker.id == build3GuideMarkerId)
					{
						tile3 = cave.tileMap.GetTileAtPos(guideMarker.transform.position);
						m_Build3AlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.world, tile3.gameObject, AlertTime.repeatAlert, build3DescriptionTran.GetText());
						break;
					}
				}
			}

			if (buildButtonAlertInstance == null)
			{
				buildButtonAlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.front, buildButton, AlertTime.repeatAlert, buildButtonDescriptionTran.GetText());
			}

			// The task alert can be spawned only once the marker's tile belongs to an area, so it
			// may stay null here. UpdateAlerts calls CreateAlerts every frame, which retries it.
			if (taskAlertInstance == null)
			{
				foreach (var guideMarker in cave.transform.GetComponentsInChildren<GuideMarker>(true))
				{
					// The loop breaks only when an area is found, so a later marker with the same
					// id can still succeed. If none does, areaTile is left as the tile of the last
					// matching marker.
					if (guideMarker.id == taskGuideMarkerId)
					{
						areaTile = cave.tileMap.GetTileAtPos(guideMarker.transform.position);
						if (areaTile.data.belongsToArea != null)
						{
							taskAlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.world, areaTile.data.belongsToArea.marker.gameObject, AlertTime.repeatAlert, taskAlertDescriptionTran.GetText());
							break;
						}
					}
				}
			}

			if (taskButtonAlertInstance == null)
			{
				taskButtonAlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.front, taskButton.gameObject, AlertTime.repeatAlert, taskButtonAlertDescriptionTran.GetText());
			}

			if (taskAcceptAlertInstance == null)
			{
				taskAcceptAlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.front, taskAcceptButton, AlertTime.repeatAlert, taskAcceptAlertDescriptionTran.GetText());
			}

			// Resetting every alert to hidden also matters for UpdateAlerts, which calls this
			// method first. On any path that ends without its own ActivateAlerts call, everything
			// stays hidden.
			ActivateAlerts(false, false, false, false, false, false, false, false);
		}

		public override void UpdateAlerts()
		{
			// This fills in any alert still missing, such as the task marker before its area
			// exists. It also clears every alert's active flag before the checks below choose one.
			CreateAlerts();

			if (Hub.cavesLogic.selectedCave != cave)
			{
				ActivateAlerts(true, false, false, false, false, false, false, false);
				return;
			}
			
			// As soon as the marker tile belongs to an area, the task chain takes precedence over
			// the build tiles.
			if (areaTile.data.belongsToArea != null)
			{
				// The area already carries the wanted task spec, so the guide has nothing left to
				// point at.
				if (areaTile.data.belongsToArea.task == areaTaskSpec)
				{
					ActivateAlerts(false, false, false, false, false, false, false, false);
					return;
				}

				// With the task panel open on this area, the alert moves from the marker to the
				// panel. It lights the accept button if the wanted spec is selected, and the task
				// button otherwise. For example, if the panel is open on this area with another
				// spec selected, only the task button lights.
				if (Hub.uiLogic.activeCanvas.areaTasksPanel.gameObject.activeInHierarchy == true &&
					Hub.uiLogic.activeCanvas.areaTasksPanel.selected == areaTile.data.belongsToArea)
				{
					if(Hub.uiLogic.activeCanvas.areaTasksPanel.selectedSpec == areaTaskSpec)
					{
						ActivateAlerts(false, false, false, false, false, false, false, true);
						return;
					}
					ActivateAlerts(false, false, false, false, false, false, true, false);
					return;
				}
				ActivateAlerts(false, false, false, false, false, true, false, false);
				return;
			}

			// Reached only when the marker tile has no area. Tiles are checked in the order 1, 2,
			// 3, and the first that is not yet a wall gets the alert. If the build panel is
			// already open on that tile, the build button gets the alert instead.
			if (tile1.data.type != TileType.wall)
			{
				if (Hub.uiLogic.activeCanvas.buildWallPanel.gameObject.activeInHierarchy == true &&
					Hub.uiLogic.activeCanvas.buildWallPanel.activeTile == tile1)
				{
					ActivateAlerts(false, false, false, false, true, false, false, false);
					return;
				}
				ActivateAlerts(false, true, false, false, false, false, false, false);
				return;
			}

			if (tile2.data.type != TileType.wall)
			{
				if (Hub.uiLogic.activeCanvas.buildWallPanel.gameObject.activeInHierarchy == true &&
					Hub.uiLogic.activeCanvas.buildWallPanel.activeTile == tile2)
				{
					ActivateAlerts(false, false, false, false, true, false, false, false);
					return;
				}
				ActivateAlerts(false, false, true, false, false, false, false, false);
				return;
			}

			if (tile3.data.type != TileType.wall)
			{
				if (Hub.uiLogic.activeCanvas.buildWallPanel.gameObject.activeInHierarchy == true &&
					Hub.uiLogic.activeCanvas.buildWallPanel.activeTile == tile3)
				{
					ActivateAlerts(false, false, false, false, true, false, false, false);
					return;
				}
				ActivateAlerts(false, false, false, true, false, false, false, false);
				return;
			}
		}

		/// <summary>
		/// Only the task marker alert is null-checked, because it stays unspawned until its tile
		/// belongs to an area.
		/// </summary>
		private void ActivateAlerts(bool shortcutButton, bool build1, bool build2, bool build3, bool buildButton, bool taskMarker, bool taskButton, bool acceptButton)
		{
			m_ShortcutAlertInstance.isActive = shortcutButton;
			m_Build1AlertInstance.isActive = build1;
			m_Build2AlertInstance.isActive = build2;
			m_Build3AlertInstance.isActive = build3;
			buildButtonAlertInstance.isActive = buildButton;

			if (taskAlertInstance != null)
			{
				taskAlertInstance.isActive = taskMarker;
			}
			taskButtonAlertInstance.isActive = taskButton;
			taskAcceptAlertInstance.isActive = acceptButton;
		}

		/// <summary>
		/// Stops every spawned alert; the null checks skip alerts that were never created.
		/// </summary>
		public override void RemoveAlerts()
		{
			if (m_ShortcutAlertInstance != null)
			{
				m_ShortcutAlertInstance.StopAlert();
			}
			if (m_Build1AlertInstance != null)
			{
				m_Build1AlertInstance.StopAlert();
			}
			if (m_Build2AlertInstance != null)
			{
				m_Build2AlertInstance.StopAlert();
			}
			if (m_Build3AlertInstance != null)
			{
				m_Build3AlertInstance.StopAlert();
			}
			if (buildButtonAlertInstance != null)
			{
				buildButtonAlertInstance.StopAlert();
			}

			if (taskAlertInstance != null)
			{
				taskAlertInstance.StopAlert();
			}
			if (taskButtonAlertInstance != null)
			{
				taskButtonAlertInstance.StopAlert();
			}
			if (taskAcceptAlertInstance != null)
			{
				taskAcceptAlertInstance.StopAlert();
			}
		}
	}
}
