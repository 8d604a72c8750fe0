/*
 * Drives one alert marker that tracks a target on screen, either a UI RectTransform or a world
 * object projected through the level camera. Init stores the target and settings, and StartAlert
 * hides the visuals and fires the animator trigger that matches the AlertTime. From then on
 * LateUpdate runs Follow every frame to fade the visual group, place and clamp it, and show or
 * hide the description. The alert ends through StopAlert when the target is gone or the animator
 * reaches its "AlertStop" state.
 */
using UnityEngine;

namespace Game {
    public class AlertVisual : MonoBehaviour {
        [SerializeField] protected Animator animator;
        [SerializeField] private GameObject visualGroup;

        [SerializeField] private RectTransform rectTransform;
        [SerializeField] protected AlertVisual startAlertPrefab;
        [SerializeField] protected bool destroyOnStop;

        [HideInInspector] public bool isActive = true;
        [HideInInspector] public bool shouldClamp = true;

        [SerializeField] protected AlertTime alertTime = AlertTime.repeatAlert;
        [SerializeField] protected AlertDescription alertDescription;
        private AlertPosition alertPosition = AlertPosition.hud;

        private RectTransform followUI;
        private GameObject follow;

        private LevelHub Hub => LevelHub.Instance;

        private bool showDescription;

        private bool stopping;

        /// <summary>
        /// Latches on the first fade-in, so only that first appearance counts as a new visual for
        /// spawning the start alert.
        /// </summary>
        private bool showed;

        /// <summary>
        /// Unscaled seconds the visible alert has stayed clamped at the screen edge, so it keeps
        /// counting while the game is paused. Follow resets it after 5 s.
        /// </summary>
        private float outsideScreenTime;

        private void LateUpdate() {
            Follow();
            // Runs after Follow so a finished animation fades the alert out. The stopping flag
            // turns the repeated calls on later frames into no-ops.
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("AlertStop")) {
                StopAlert();
            }
        }


        public void Init(AlertPosition alertPosition, GameObject follow, AlertTime alertTime, string description, bool destroyOnStop) {
            this.alertPosition = alertPosition;
            this.follow = follow;
            // follow must be non-null here because GetComponent is called on it. For non-UI
            // targets followUI stays null, and Follow then projects the world position.
            followUI = follow.GetComponent<RectTransform>();
            this.alertTime = alertTime;
            alertDescription.SetText(description);
            this.destroyOnStop = destroyOnStop;
            Follow();
        }

        private void Follow() {
            if (follow != null) {
                var newVisual = false;

                // position
                var uiLogicCameraLogic = Hub.uiLogic.cameraLogic;
                // True when the target is a UI rect or the camera is not in a cave transition.
                // World-space targets are therefore hidden during that transition.
                var onCaveTransition = (bool)followUI || !uiLogicCameraLogic.onCaveTransition;
                var show = isActive && follow.activeInHierarchy && onCaveTransition;
                // A group that is inactive or fading out is faded back in, but a fade-in already
                // under way is left alone.
                if (show && !visualGroup.IsOnTransitionIn()) {
                    if (!visualGroup.activeSelf || visualGroup.IsOnTransitionOut()) {
                        if (!showed) {
                            showed = true;
                            newVisual = true;
                        }
                        visualGroup.TransitionIn(false, true);
                    }
                }
                else {
                    if (!show && visualGroup.activeSelf && !visualGroup.IsOnTransitionOut()) {
                        visualGroup.TransitionOut();
                    }
                }

                if (followUI != null) {
                    var centerPos = followUI.GetCenertRectPos();
                    transform.position = centerPos;
                }
                else {
                    transform.position = uiLogicCameraLogic.cam.WorldToScreenPoint(follow.transform.position);
                }

                // position clamp
                var outScreen = shouldClamp && Hub.alertsLogic.ClampPos(rectTransform);
                // ClampPos's result is used as the off-screen flag. The description shows only
                // while on screen and only if StartAlert found text.
                if (!outScreen && showDescription) {
                    alertDescription.gameObject.SetActive(true);
                    alertDescription.SetPosition();
                }
                else {
                    alertDescription.gameObject.SetActive(false);
                }

                //timer
                var resetTime = false;
                // Example: visible and clamped for 5.02 unscaled seconds, the counter passes 5,
                // resets to 0 and sets resetTime. Another start alert then spawns about every five
                // seconds while the target stays off screen.
                if (show && outScreen) {
                    outsideScreenTime += Time.unscaledDeltaTime;
                    if (outsideScreenTime > 5) {
                        outsideScreenTime = 0;
                        resetTime = true;
                    }
                }
                else {
                    outsideScreenTime = 0;
                }


                if (startAlertPrefab) {
                    // Spawns a single alert at the same target, with no description and
                    // destroyOnStop set. It fires on the first appearance when that is off screen
                    // or a HUD alert, and on each five-second reset.
                    if ((newVisual && (outScreen || alertPosition == AlertPosition.hud)) || resetTime) {
                        Hub.alertsLogic.SpawnVisualAlert(startAlertPrefab, alertPosition, follow, AlertTime.singleAlert, "", true);
                    }
                }
            }
            else {
                StopAlert();
            }
        }


        public void StartAlert() {
            visualGroup.gameObject.SetActive(false);
            alertDescription.gameObject.SetActive(false);
            gameObject.SetActive(true);
            // Both parts start hidden so Follow's first pass fades them in. The description shows
            // only if its text is non-empty.
            showDescription = alertDescription.GetText().Length > 0;
            switch (alertTime) {
                case AlertTime.singleAlert :
                    animator.SetTrigger("AlertSingle");
                    break;
                case AlertTime.doubleAlert :
                    animator.SetTrigger("AlertDouble");
                    break;
                case AlertTime.tripleAlert :
                    animator.SetTrigger("AlertTriple");
                    break;
                case AlertTime.repeatAlert :
                    animator.SetTrigger("AlertRepeat");
                    break;
            }
        }

        public void StopAlert() {
            // The stopping flag makes the body run once. destroyOnStop is pushed into the
            // BaseTransitionUI, so the fade-out either destroys the object or only hides it.
            if (stopping == false) {
                stopping = true;
                isActive = false;

                var baseTransitionUI = gameObject.GetComponent<BaseTransitionUI>();
                baseTransitionUI.transitionOutDestroy = destroyOnStop;
                gameObject.TransitionOut();
            }
        }
    }
}
