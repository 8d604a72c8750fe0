/*
 * Shows a single HUD alert on the boost button image. The alert is created hidden, and once the
 * base wait has elapsed, UpdateAlerts turns it on every frame until the step ends.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
	public class GuideStep_Boost : GuideStep_Base
	{
		[SerializeField] private AlertVisual alertPrefab;

		[Header("Boost Button")]
		[SerializeField] private Image boostImage;
		public Translation boostButtonAlertDescriptionTran;

		private AlertVisual m_BoostButtonAlertInstance;



		private LevelHub Hub { get { return LevelHub.Instance; } }



		public override void CreateAlerts()
		{
			// The null check keeps a second call from spawning a duplicate alert.
			if (m_BoostButtonAlertInstance == null)
			{
				m_BoostButtonAlertInstance = Hub.alertsLogic.SpawnVisualAlert(alertPrefab, AlertPosition.hud, boostImage.gameObject, AlertTime.repeatAlert, boostButtonAlertDescriptionTran.GetText());
			}

			ActivateAlerts(false);
		}

		public override void UpdateAlerts()
		{
			ActivateAlerts(true);
		}

		private void ActivateAlerts(bool boostButton)
		{
			m_BoostButtonAlertInstance.isActive = boostButton;
		}

		public override void RemoveAlerts()
		{
			if (m_BoostButtonAlertInstance != null)
			{
				m_BoostButtonAlertInstance.StopAlert();
			}
		}
	}
}
