/*
 * A visual piece that reacts once, after its own delay, when an entrance is cleared. Grow and
 * fade-in pieces start hidden and then appear; shrink and fade-out pieces start visible and then
 * disappear. Iluminate arms a countdown in game time, and Update starts the matching 2D transition
 * when the countdown runs out.
 */
using UnityEngine;

namespace Game
{
    public class IluminatedObject : MonoBehaviour
    {
        /// <summary>
        /// Fixed delay in seconds that Entrance uses, when positive, in place of the distance-based
        /// delay.
        /// </summary>
        public float roadOrder;

        [SerializeField]
        private SpriteRenderer spriteRenderer;
        [SerializeField]
        private IluminatedAction action;
        [SerializeField]
        private float delayTime;
        [SerializeField]
        private float transitionTime;

        private LevelHub Hub { get { return LevelHub.Instance; } }

        private bool illuminate;
        private float wait;

        private void Awake()
        {
            // Grow and fadeIn pieces stay hidden until Iluminate reactivates the object.
            base.gameObject.SetActive((action == IluminatedAction.shrink || action == IluminatedAction.fadeOut));
            spriteRenderer.gameObject.SetActive((action == IluminatedAction.shrink || action == IluminatedAction.fadeOut));
        }
        private void Update()
        {
            if (illuminate)
            {
                // Hub.DeltaTime is zero before the game starts, so the countdown holds until then.
                wait -= Hub.DeltaTime;
                if (wait <= 0f)
                {
                    spriteRenderer.gameObject.SetActive(true);
                    switch (action)
                    {
                        case IluminatedAction.grow:
                            // wait is zero or negative here, so adding it removes this frame's
                            // overshoot: a wait of -0.02 with a delayTime of 0.5 gives a delay of
                            // 0.48.
                            BaseTransition2D.StartTransitionInCustom(base.gameObject, BaseTransition2D.Transition2DInType.grow, wait + delayTime, transitionTime);
                            break;
                        case IluminatedAction.shrink:
                            BaseTransition2D.StartTransitionOutCustom(base.gameObject, BaseTransition2D.Transition2DOutType.shrink, wait, transitionTime, true);
                            break;
                        case IluminatedAction.fadeIn:
                            BaseTransition2D.StartTransitionInCustom(spriteRenderer.gameObject, BaseTransition2D.Transition2DInType.fade, wait + delayTime, transitionTime);
                            break;
                        case IluminatedAction.fadeOut:
                            BaseTransition2D.StartTransitionOutCustom(spriteRenderer.gameObject, BaseTransition2D.Transition2DOutType.fade, wait, transitionTime, true);
                            break;
                    }
                    // Clearing the flag means each Iluminate call triggers only one transition.
                    illuminate = false;
                }
            }
        }

        public void Iluminate(float wait)
        {
            this.illuminate = true;
            this.wait = wait;
            base.gameObject.SetActive(true);
        }

        public enum IluminatedAction
        {
            grow,
            shrink,
            fadeIn,
            fadeOut
        }
    }
}
