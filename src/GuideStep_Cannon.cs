/*
 * Guides the player to a cave reactor's action button using two alerts: one on the cave's HUD
 * shortcut button and one in the world on the reactor's action button. UpdateAlerts shows the
 * shortcut while another cave is selected and the reactor alert otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
	public class GuideStep_Cannon : GuideStep_Base
	{
		[SerializeField] private AlertVisual alertPrefab;

		[Header("ShortcutButton")]
		[SerializeField] private Cave cave;
		public Translation shortcutDescriptionTran;

		[Header("Reactor Cannon")]
		public Translation cannonAlertDescriptionTran;

		private Reactor reactor;

		private AlertVisual m_ShortcutAlertInstance;
		private AlertVisual cannonAlertInstance;



		private LevelHub Hub { get { return LevelHub.Instance; } }



		public override void CreateAlerts()
		{
			if (m_ShortcutAlertInstance == null)
			{
				ShortcutButton shortcutButton = Hub.uiLogic.activeCanvas.shortcutsPanel.GetCaveShortcut(cave);

				m_ShortcutAlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.hud, shortcutButton.gameObject, AlertTime.repeatAlert, shortcutDescriptionTran.GetText());
			}

			if (cannonAlertInstance == null)
			{
				// The reactor is read from the cave's data at creation time and kept in the field.
				// The alert is anchored to the reactor's reactorAction button, not to the reactor
				// object.
				reactor = cave.data.reactor;
				ReactorActionButton rab = reactor.reactorAction;
				cannonAlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.world, rab.gameObject, AlertTime.repeatAlert, cannonAlertDescriptionTran.GetText());
			}

			ActivateAlerts(false, false);
		}

		public override void UpdateAlerts()
		{
			// No other condition hides the reactor alert, so it stays lit while this cave is
			// selected until EndStep removes it.
			if (Hub.cavesLogic.selectedCave != cave)
			{
				ActivateAlerts(true, false);
				return;
			}
			ActivateAlerts(false, true);
		}

		private void ActivateAlerts(bool shortcutButton, bool cannonMarker)
		{
			m_ShortcutAlertInstance.isActive = shortcutButton;
			cannonAlertInstance.isActive = cannonMarker;
		}

		public override void RemoveAlerts()
		{
			if (m_ShortcutAlertInstance != null)
			{
				m_ShortcutAlertInstance.StopAlert();
			}

			if (cannonAlertInstance != null)
			{
				cannonAlertInstance.StopAlert();
			}
		}
	}
}
