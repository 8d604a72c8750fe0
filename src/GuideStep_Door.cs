/*
 * Guides the player to the first door of a cave using a HUD alert on the cave's shortcut button
 * and a world alert on the door. Both are hidden once the door's cave records that a door has been
 * opened.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
	public class GuideStep_Door : GuideStep_Base
	{
		[SerializeField] private AlertVisual alertPrefab;

		[Header("ShortcutButton")]
		[SerializeField] private Cave cave;
		public Translation shortcutDescriptionTran;

		[Header("Door Marker")]
		public Translation doorAlertDescriptionTran;

		private Door door;

		private AlertVisual m_ShortcutAlertInstance;
		private AlertVisual doorAlertInstance;



		private LevelHub Hub { get { return LevelHub.Instance; } }

		public override void CreateAlerts()
		{
			if (m_ShortcutAlertInstance == null)
			{
				ShortcutButton shortcutButton = Hub.uiLogic.activeCanvas.shortcutsPanel.GetCaveShortcut(cave);

				m_ShortcutAlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.hud, shortcutButton.gameObject, AlertTime.repeatAlert, shortcutDescriptionTran.GetText());
			}

			if (doorAlertInstance == null)
			{
				// Only index 0 of the cave's door list is used, so the guide always targets the
				// first door.
				door = cave.data.doors[0];
				doorAlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.world, door.gameObject, AlertTime.repeatAlert, doorAlertDescriptionTran.GetText());
			}

			ActivateAlerts(false, false);
		}

		public override void UpdateAlerts()
		{
			// This is checked before the cave selection, so once the door has been opened neither
			// the shortcut nor the door alert shows, whichever cave is selected.
			if(door.cave.data.hasDoorOpened == true)
			{
				ActivateAlerts(false, false);
				return;
			}

			if (Hub.cavesLogic.selectedCave != cave)
			{
				ActivateAlerts(true, false);
				return;
			}
			ActivateAlerts(false, true);
		}

		private void ActivateAlerts(bool shortcutButton, bool door)
		{
			m_ShortcutAlertInstance.isActive = shortcutButton;
			doorAlertInstance.isActive = door;
		}

		public override void RemoveAlerts()
		{
			if (m_ShortcutAlertInstance != null)
			{
				m_ShortcutAlertInstance.StopAlert();
			}

			if (doorAlertInstance != null)
			{
				doorAlertInstance.StopAlert();
			}
		}
	}
}
