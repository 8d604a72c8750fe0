/*
 * Guides the player to build walls on three tiles in a cave. It keeps an alert on the cave's HUD
 * shortcut button plus one world alert per target tile, and each tile is found through a
 * GuideMarker child whose id matches a configured string. Each frame UpdateAlerts points at the
 * shortcut while another cave is selected. Otherwise it points at the first target tile that is
 * not yet a wall, and hides everything while the wall-build panel is open on that tile.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
	public class GuideStep_Beacon : GuideStep_Base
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

		/// <summary>
		/// These tiles are resolved from the guide markers in CreateAlerts. UpdateAlerts reads
		/// their type to tell which builds are done.
		/// </summary>
		private Tile tile1;
		private Tile tile2;
		private Tile tile3;

		private AlertVisual m_ShortcutAlertInstance;
		private AlertVisual m_Build1AlertInstance;
		private AlertVisual m_Build2AlertInstance;
		private AlertVisual m_Build3AlertInstance;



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
				// The search includes inactive children (the true argument) and stops at the first
				// marker with a matching id. The alert is attached to the tile under that marker's
				// position, not to the marker itself.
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

			// All alerts start hidden, and UpdateAlerts turns on the right one once the base wait
			// has run out.
			ActivateAlerts(false, false, false, false);
		}

		public override void UpdateAlerts()
		{
			if (Hub.cavesLogic.selectedCave != cave)
			{
				ActivateAlerts(true, false, false, false);
				return;
			}

			// Tiles are checked strictly in the order 1, 2, 3, so only one build alert is lit at a
			// time. For example, if tile1 is already a wall and tile2 is not, and the panel is
			// closed, only build2 lights.
			if (tile1.data.type != TileType.wall)
			{
				// If the build panel is already open on this tile, the player is at the right
				// place, so all alerts are hidden rather than pointing at the tile.
				if (Hub.uiLogic.activeCanvas.buildWallPanel.gameObject.activeInHierarchy == true &&
					Hub.uiLogic.activeCanvas.buildWallPanel.activeTile == tile1)
				{
					ActivateAlerts(false, false, false, false);
					return;
				}
				ActivateAlerts(false, true, false, false);
				return;
			}

			if (tile2.data.type != TileType.wall)
			{
				if (Hub.uiLogic.activeCanvas.buildWallPanel.gameObject.activeInHierarchy == true &&
					Hub.uiLogic.activeCanvas.buildWallPanel.activeTile == tile2)
				{
					ActivateAlerts(false, false, false, false);
					return;
				}
				ActivateAlerts(false, false, true, false);
				return;
			}

			if (tile3.data.type != TileType.wall)
			{
				if (Hub.uiLogic.activeCanvas.buildWallPanel.gameObject.activeInHierarchy == true &&
					Hub.uiLogic.activeCanvas.buildWallPanel.activeTile == tile3)
				{
					ActivateAlerts(false, false, false, false);
					return;
				}
				ActivateAlerts(false, false, false, true);
				return;
			}

			// All three tiles are walls, so nothing is shown.
			ActivateAlerts(false, false, false, false);
		}

		private void ActivateAlerts(bool shortcutButton, bool build1, bool build2, bool build3)
		{
			m_ShortcutAlertInstance.isActive = shortcutButton;
			m_Build1AlertInstance.isActive = build1;
			m_Build2AlertInstance.isActive = build2;
			m_Build3AlertInstance.isActive = build3;
		}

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
		}
	}
}
