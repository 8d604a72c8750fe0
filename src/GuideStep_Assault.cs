/*
 * Guides the player to a cave's assault marker. One alert sits on the cave's HUD shortcut button
 * and another on the assault marker in the world. Each frame after the base wait, UpdateAlerts
 * shows one of them or neither, depending on whether that cave is selected and whether the assault
 * panel is open.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
	public class GuideStep_Assault : GuideStep_Base
	{
		[SerializeField] private AlertVisual alertPrefab;

		[Header("ShortcutButton")]
		[SerializeField] private Cave cave;
		public Translation shortcutDescriptionTran;

		[Header("Task Marker")]
		public Translation assaultMarkerDescriptionTran;

		private AssaultMarker m_AssaultMarker;

		private AlertVisual m_ShortcutAlertInstance;
		private AlertVisual m_AssaultMarkerInstance;



		private LevelHub Hub { get { return LevelHub.Instance; } }

		/// <summary>
		/// Each alert is spawned only if it is not already held, so a repeated call reuses the
		/// existing instances. Both start hidden until UpdateAlerts decides which to show.
		/// </summary>
		public override void CreateAlerts()
		{
			if (m_ShortcutAlertInstance == null)
			{
				ShortcutButton shortcutButton = Hub.uiLogic.activeCanvas.shortcutsPanel.GetCaveShortcut(cave);

				m_ShortcutAlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.hud, shortcutButton.gameObject, AlertTime.repeatAlert, shortcutDescriptionTran.GetText());
			}

			if (m_AssaultMarkerInstance == null)
			{
				m_AssaultMarker = cave.data.assaultMarker;
				m_AssaultMarkerInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.world, m_AssaultMarker.gameObject, AlertTime.repeatAlert, assaultMarkerDescriptionTran.GetText());
			}

			ActivateAlerts(false, false);
		}

		public override void UpdateAlerts()
		{
			// The checks run in order. If a different cave is selected, only the shortcut alert
			// shows. If this cave is selected and the assault panel is open, both are hidden.
			// Otherwise the marker alert shows.
			if (Hub.cavesLogic.selectedCave != cave)
			{
				ActivateAlerts(true, false);
				return;
			}

			if (Hub.uiLogic.activeCanvas.assaultPanel.gameObject.activeInHierarchy)
			{
				ActivateAlerts(false, false);
				return;
			}
			ActivateAlerts(false, true);
		}

		private void ActivateAlerts(bool shortcutButton, bool assaultMarker)
		{
			m_ShortcutAlertInstance.isActive = shortcutButton;
			m_AssaultMarkerInstance.isActive = assaultMarker;
		}

		public override void RemoveAlerts()
		{
			if (m_ShortcutAlertInstance != null)
			{
				m_ShortcutAlertInstance.StopAlert();
			}

			if (m_AssaultMarkerInstance != null)
			{
				m_AssaultMarkerInstance.StopAlert();
			}
		}
	}
}
