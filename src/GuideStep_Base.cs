/*
 * Runs a guide step once. StartStep creates the subclass's alerts, Update drives UpdateAlerts
 * every frame after counting down wait, and EndStep removes the alerts. The two flags let each
 * transition happen at most once.
 */
using UnityEngine;

namespace Game
{
	public abstract class GuideStep_Base : MonoBehaviour
	{
		protected bool started = false;
		protected bool ended = false;

		[SerializeField] protected float wait = 0f;



		public void StartStep()
		{
			if (started == false && ended == false)
			{
				CreateAlerts();
				started = true;
			}
		}

		public void EndStep()
		{
			if (started == true && ended == false)
			{
				ended = true;
				RemoveAlerts();
			}
		}

		private void Update()
		{
			if (started == true && ended == false)
			{
				// wait is never reset, so the delay is spent only once. Because it uses unscaled
				// time, the countdown keeps running when Time.timeScale is zero.
				if (wait > 0f)
				{
					wait -= Time.unscaledDeltaTime;
					return;
				}

				UpdateAlerts();
			}
		}

		public abstract void CreateAlerts();
		public abstract void UpdateAlerts();
		public abstract void RemoveAlerts();
	}
}
