/*
 * A notification entry that appears once every notification in required is completed, and
 * disappears once its own notification is recorded as completed in level state. Each UpdateButton
 * call advances a one-way sequence: not started, then started (shown unless already complete),
 * then ended (hidden). Showing waits, may open the instruction panel and wait for it to close,
 * then reveals the content and starts any GuideStep_Base on the same object; hiding ends that
 * step.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using TMPro;
using UnityEngine.Events;

namespace Game {
	public class NotificationButton : MonoBehaviour {

		[SerializeField] private float wait = 0.0f;

		public NotificationSpec notificationSpec = null;
		public NotificationsPanel notificationPanel = null;

		[SerializeField] private AlertVisual startAlertPrefab = null;

		[SerializeField] private GameObject group = null;
		[SerializeField] private Image iconImage = null;
		[SerializeField] private TextMeshProUGUI desctiptionText = null;
		/// <summary>
		/// An empty list makes the entry ready on its first update.
		/// </summary>
		[SerializeField] private List<NotificationButton> required = null;

		[Header("Events")]
		[SerializeField] private UnityEvent onStartNotification = null;

		[HideInInspector] public bool ready = false;
		[HideInInspector] public bool completed = false;

		private GuideStep_Base guideStep = null;
		private bool started = false;
		private bool ended = false;


		private LevelHub Hub => BaseSingleton<LevelHub>.Instance;

		private void Start() {
			guideStep = GetComponent<GuideStep_Base>();
		}

		public void UpdateButton() {
			CheckReady();
			CheckCompleted();

			if (!started) {
				if (ready) {
					started = true;

					onStartNotification?.Invoke();

					if (!completed) { 
						Show();
					}
				} else {
					// While not ready, the whole object stays hidden until a later update finds it
					// ready.
					gameObject.SetActive(false);
				}
			} else if (!ended && completed) {
				ended = true;

				if (this.gameObject.activeSelf) {
					Hide();
				}
			}
		}

		private void CheckReady() {
			if (!ready) {
				foreach (NotificationButton requiredButton in required) {
					if (!requiredButton.completed) {
						return;
					}
				}
				ready = true;
			}
		}

		private void CheckCompleted() {
			if (!completed) {
				// Completion counts only after ready, so a notification finished early still waits
				// for its prerequisites; like ready, it never returns to false here.
				completed = ready && Hub.State.IsNotificationCompleted(notificationSpec);
			}
		}

		private void Show() {
			group.SetActive(false);

			gameObject.SetActive(true);

			desctiptionText.text = Hub.textLogic.FillHelpText(notificationSpec.descriptionTran.GetText());
			iconImage.sprite = notificationSpec.icon;

			StopAllCoroutines();
			StartCoroutine("ShowCoroutine");
		}

		private IEnumerator ShowCoroutine() {


			// Real time keeps the delay running even when game time is scaled, and the delay is at
			// least 0.6 seconds.
			yield return new WaitForSecondsRealtime(Mathf.Max(wait, 0.6f));

			if (notificationSpec.instructionSpecs.Count > 0) {
				Hub.uiLogic.ShowInstructionsPanel(notificationSpec.instructionSpecs);

				while (Hub.uiLogic.activeCanvas.instructionsPanel.gameObject.activeSelf) {
					yield return null;
				}
			}
			group.TransitionIn(false, true);

			if (guideStep != null) {
				guideStep.StartStep();
			}
			else if (notificationSpec.instructionSpecs.Count == 0 && startAlertPrefab != null) {
				yield return new WaitForSecondsRealtime(2.0f);
				Hub.alertsLogic.SpawnVisualAlert(startAlertPrefab, AlertPosition.hud, gameObject, AlertTime.singleAlert, "", true);
			}
		}

		private void Hide() {
			if (guideStep != null) {
				guideStep.EndStep();
			}

			StopAllCoroutines();
			StartCoroutine("HideCoroutine");
		}

		private IEnumerator HideCoroutine() {
			group.TransitionOut();

			yield return new WaitForSecondsRealtime(0.6f);

			group.SetActive(false);

			gameObject.SetActive(false);
		}

		public void PressGo() {
			notificationPanel.GoButton(notificationSpec);
		}

		public void PressHelp() {
			notificationPanel.HelpButton(notificationSpec);
		}
	}

}
