/*
 * Positions a tooltip panel at the pointer and removes it when asked. Init stores the object to
 * follow and the owning listener, then places the tooltip once. If follow is null, the tooltip
 * destroys itself and first tells the listener through TooltipDestroyed. The panel's pivot is
 * chosen from where the pointer sits on screen, so the panel extends toward the screen's interior.
 */
using UnityEngine;

namespace Game
{
    public abstract class BaseTooltipVisual : MonoBehaviour
    {
        private GlobalHub GHub => GlobalHub.Instance;

        [SerializeField] protected RectTransform panelBack;
        [SerializeField] protected GameObject hoverPanel;

        protected GameObject follow;
        protected BaseInputListenerAdvanced inputListener;

        public virtual void Init(GameObject follow, BaseInputListenerAdvanced inputListener)
        {
            this.follow = follow;
            this.inputListener = inputListener;
            Follow();
        }

        protected virtual void Follow()
        {
            if (follow != null)
            {
                Vector2 anchorOffset = Vector2.zero;

                Vector2 anchor = Vector2.zero;
                var pointerState = GHub.inputLogic.GetPointerState(false);
                // The left fifth of the screen gives pivot 0, the right fifth gives 1, and the
                // middle gives 0.5; e.g. x 100 on a 1920-wide screen gives 0, so the panel extends
                // right.
                anchor.x = pointerState.position.x < Screen.width * 0.2f ? 0 : pointerState.position.x < Screen.width * 0.8f ? 0.5f : 1;
                // Touch puts the panel above the pointer unless it is in the top fifth; other
                // modes put it below unless it is in the bottom fifth. The panel hangs from pivot
                // 1 with a -25 offset or sits on pivot 0 with +10.
                if ((GHub.IsTouch && pointerState.position.y > Screen.height * 0.8f) ||
                    (!GHub.IsTouch && pointerState.position.y > Screen.height * 0.2f))
                {
                    anchor.y = 1f;
                    anchorOffset.y = -25;
                }
                else
                {
                    anchor.y = 0f;
                    anchorOffset.y = 10;
                }

                panelBack.pivot = anchor;
                // Puts the panel back on this object's position, so only the pivot decides which
                // side it extends to.
                panelBack.anchoredPosition = new Vector2(0, 0);

                transform.position = pointerState.position + anchorOffset;
            }
            else
            {
                StopTooltip();
            }
        }

        /// <summary>
        /// Notifies the listener when one is set, then destroys this object.
        /// </summary>
        public virtual void StopTooltip()
        {
            if(inputListener!=null)
            {
                inputListener.TooltipDestroyed();
            }
            Destroy(gameObject);
        }

        public virtual bool IsHovering()
        {
            // False when no hover panel is assigned.
            return hoverPanel != null && GHub.inputLogic.GetPointerState(false).IsHoveringOverUI(hoverPanel);
        }

    }
}
