/*
 * Scrolls a ScrollRect's content every frame according to the active input mode, but only while
 * its input group is 0 or the input manager's top group. With a gamepad, it eases the content
 * toward centering the hovered listener's parent rect in the viewport and moves the gamepad cursor
 * along, and the right stick scrolls directly. With mouse and keyboard over this object, the wheel
 * scrolls a fifth of the viewport per frame at most. In any non-gamepad mode, a press over this
 * object starts a drag that moves the content once the pointer passes the move tolerance. Every
 * path clamps the content to the scrollable range and stops the ScrollRect's own movement after
 * changing the position.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game
{
    public class BaseGamepadScrollCenterOnSelected : MonoBehaviour
    {
        private GlobalHub GHub => GlobalHub.Instance;
        private BaseInputManager IM => InputManager.Instance;

        //-----

        [SerializeField] protected int inputGroup;
        [SerializeField] protected bool centerX;
        [SerializeField] protected bool centerY;
        [SerializeField] protected bool scrollX;
        [SerializeField] protected bool scrollY;
        /// <summary>
        /// Distance, in the same units as the pointer position, that a press must travel before it
        /// starts moving content.
        /// </summary>
        [SerializeField] protected float pressMoveTolerance;
        [SerializeField] protected ScrollRect scrollRect;
        [SerializeField] protected RectTransform viewPortTransform;
        [SerializeField] protected RectTransform contentRect;

        protected Vector2 dragStart = Vector2.zero;
        /// <summary>
        /// Set once a press passes pressMoveTolerance, and cleared when the drag ends or gamepad
        /// input takes over.
        /// </summary>
        [HideInInspector] public bool dragMoving;
        /// <summary>
        /// Set by a press over this object; cleared on release, when holding stops, or in gamepad
        /// mode.
        /// </summary>
        protected bool dragging;

        //-----

        protected virtual void Update()
        {
            CenterOnSelected();
        }

        protected virtual void CenterOnSelected()
        {
            if (inputGroup == 0 || inputGroup == IM.topGroup)
            {
                if (GHub.IsGamepad)
                {
                    // Gamepad mode drops any mouse or touch drag in progress.
                    dragging = false;
                    dragMoving = false;
                    var rightJoystickValue = GHub.inputLogic.GetGamepadState().GetRightJoystickValue();
                    if(centerX||centerY)
                    {
                        BasePointerState pointerState = GHub.inputLogic.GetPointerState(false);
                        if (pointerState.hoveringListener != null && pointerState.hoveringListener.transform.IsChildOf(contentRect))
                        {
                            // Centers on the listener's parent rect rather than on the listener
                            // itself.
                            var rect = pointerState.hoveringListener.GetParent().GetComponent<RectTransform>();

                            Vector2 offset = Vector2.zero;
                            // Sums the anchored positions of each rect between the target and the
                            // content to place the target in content space; e.g. a target inside a
                            // row at (0, -200) gets offset (0, -200). The walk relies on
                            // contentRect being an ancestor of rect.
                            for (var parent = rect.parent.GetComponent<RectTransform>(); parent != contentRect; parent = parent.parent.GetComponent<RectTransform>())
                            {
                                offset += parent.gameObject.GetComponent<RectTransform>().anchoredPosition;
                            }

                            Vector2 pos = contentRect.anchoredPosition*1;
                            if (centerX)
                            {
                                // With a viewport 800 wide and a target at content x 1000 and 200
                                // wide, this gives 400 - (1000 + 100) = -700, which brings the
                                // target's centre to mid-viewport.
                                pos.x = ((viewPortTransform.sizeDelta.x / 2) - (offset.x + rect.anchoredPosition.x + (rect.sizeDelta.x / 2)));
                            }

                            if (centerY)
                            {
                                // Y grows downward in content: a viewport 600 high and a target at
                                // y -900 and 100 high give -300 - (-900 - 50) = 650.
                                pos.y = -(viewPortTransform.sizeDelta.y / 2) - (offset.y + rect.anchoredPosition.y - (rect.sizeDelta.y / 2));
                            }

                            // X range is from -(content width - viewport width) to 0 and Y from 0
                            // to content height - viewport height; if content is smaller than the
                            // viewport, the range collapses to 0.
                            pos.x = Mathf.Clamp(pos.x, Mathf.Min(0, -(contentRect.sizeDelta.x - viewPortTransform.sizeDelta.x)), 0);
                            pos.y = Mathf.Clamp(pos.y, 0, Mathf.Max(0, contentRect.sizeDelta.y - viewPortTransform.sizeDelta.y));

                            if (Vector2.Distance(contentRect.anchoredPosition, pos) > 0)
                            {
                                // Closes 7.5 times the frame's unscaled delta time of the
                                // remaining gap, about 12.5% per frame at 60 fps, so centering
                                // eases in over several frames.
                                contentRect.anchoredPosition = Vector2.Lerp(contentRect.anchoredPosition, pos, Time.unscaledDeltaTime * 7.5f);
                                // Keeps the gamepad cursor on the listener while the content moves
                                // under it.
                                GHub.inputLogic.SetGamepadCursorPos(pointerState.hoveringListener.GetScreenPosition());
                                // Stops the ScrollRect's own velocity so its inertia does not
                                // continue after the manual move.
                                scrollRect.StopMovement();
                            }
                        }
                    }
                    // Right stick scrolling runs after centering in the same frame and can overlap
                    // it.
                    if ((scrollX||scrollY)&&rightJoystickValue.magnitude > 0)
                    {
                        Vector2 pos = contentRect.anchoredPosition*1;
                        if (scrollX)
                        {
                            // Full deflection moves one viewport size per second; subtracting
                            // means pushing right or up reveals content further right or further
                            // up.
                            pos.x -= rightJoystickValue.x * (Time.unscaledDeltaTime * viewPortTransform.sizeDelta.x);
                        }

                        if (scrollY)
                        {
                            pos.y -= rightJoystickValue.y * (Time.unscaledDeltaTime * viewPortTransform.sizeDelta.y);
                        }

                        pos.x = Mathf.Clamp(pos.x, Mathf.Min(0, -(contentRect.sizeDelta.x - viewPortTransform.sizeDelta.x)), 0);
                        pos.y = Mathf.Clamp(pos.y, 0, Mathf.Max(0, contentRect.sizeDelta.y - viewPortTransform.sizeDelta.y));

                        if (Vector2.Distance(contentRect.anchoredPosition, pos) > 0)
                        {
                            contentRect.anchoredPosition = pos;
                            scrollRect.StopMovement();
                        }
                    }
                }
                else if(scrollX||scrollY||centerX||centerY)
                {
                    BasePointerState pointerState = GHub.inputLogic.GetPointerState(false);
                    if (GHub.IsMouseKeyboard && pointerState.IsHoveringOverUI(gameObject))
                    {
                        // The delta is clamped to ±1, so a frame scrolls at most a fifth of the
                        // viewport; e.g. a viewport 600 high moves 120.
                        float scroll = BaseInputWrapper.GetMouseScrollDelta().y;
                        if (scroll != 0)
                        {
                            scroll = Mathf.Clamp(scroll, -1, 1);

                            Vector2 pos = contentRect.anchoredPosition*1;
                            // In these non-gamepad paths, a center flag also enables wheel and
                            // drag scrolling on its axis.
                            if(scrollX||centerX)
                            {
                                pos.x -= scroll * viewPortTransform.sizeDelta.x / 5;
                            }

                            if(scrollY||centerY)
                            {
                                pos.y -= scroll * viewPortTransform.sizeDelta.y / 5;
                            }
                            
                            pos.x = Mathf.Clamp(pos.x, Mathf.Min(0, -(contentRect.sizeDelta.x - viewPortTransform.sizeDelta.x)), 0);
                            pos.y = Mathf.Clamp(pos.y, 0, Mathf.Max(0, contentRect.sizeDelta.y - viewPortTransform.sizeDelta.y));

                            if (Vector2.Distance(contentRect.anchoredPosition, pos) > 0)
                            {
                                contentRect.anchoredPosition = pos;
                                scrollRect.StopMovement();
                            }
                        }
                    }

                    // A press starts a drag only over a listener and over this object; returning
                    // skips the rest of the frame.
                    if (pointerState.down && pointerState.hoveringListener != null && pointerState.IsHoveringOverUI(gameObject))
                    {
                        dragging = true;
                        dragMoving = false;
                        dragStart = pointerState.position;
                        return;
                    }
                    if (pointerState.up)
                    {
                        dragging = false;
                        dragMoving = false;
                        return;
                    }
                    // The delta is measured from dragStart, which resets after each applied move,
                    // so the content follows the pointer frame by frame.
                    if (dragging && pointerState.holding)
                    {
                        Vector2 delta = new Vector2();
                        if (scrollX||centerX)
                        {
                            delta.x = pointerState.position.x - dragStart.x;
                        }
                        if (scrollY||centerY)
                        {
                            delta.y = pointerState.position.y - dragStart.y;
                        }
                        
                        if (this.dragMoving)
                        {
                            Vector2 pos = contentRect.anchoredPosition*1;
                            if(scrollX||centerX)
                            {
                                // Divides by world scale to turn pointer movement into local
                                // units; e.g. a delta of 30 at scale 1.5 moves 20.
                                pos.x += delta.x / transform.lossyScale.x;
                            }

                            if(scrollY||centerY)
                            {
                                pos.y += delta.y / transform.lossyScale.y;
                            }

                            pos.x = Mathf.Clamp(pos.x, Mathf.Min(0, -(contentRect.sizeDelta.x - viewPortTransform.sizeDelta.x)), 0);
                            pos.y = Mathf.Clamp(pos.y, 0, Mathf.Max(0, contentRect.sizeDelta.y - viewPortTransform.sizeDelta.y));

                            if (Vector2.Distance(contentRect.anchoredPosition, pos) > 0)
                            {
                                contentRect.anchoredPosition = pos;
                                scrollRect.StopMovement();
                                dragStart = pointerState.position;
                            }
                        }
                        else if (delta.magnitude > pressMoveTolerance)
                        {
                            this.dragMoving = true;
                            dragStart = pointerState.position;
                        }
                    }
                    else
                    {
                        // Any frame without a held drag, such as after release elsewhere, cancels
                        // the drag.
                        dragging = false;
                        dragMoving = false;
                    }
                }
            }
        }
    }
}
