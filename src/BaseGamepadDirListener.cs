/*
 * Turns gamepad dpad or left stick input into repeating left, right, up and down events while the
 * serialized input listener is the one under the gamepad pointer. Once the listener has been
 * hovered longer than the consecutive wait time, the dominant axis fires its event at once. It
 * fires again after the first wait time, then every consecutive wait time while held. Per-axis
 * tick and hold timers keep this state. They reset when the input returns inside the dead zone,
 * when the listener stops being hovered, and on enable.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Game
{
    public class BaseGamepadDirListener : MonoBehaviour
    {
        private GlobalHub GHub => GlobalHub.Instance;

        //-----

        [SerializeField] protected BaseInputListenerAdvanced inputListener;
        [SerializeField] protected UnityEvent OnLeft;
        [SerializeField] protected UnityEvent OnRight;
        [SerializeField] protected UnityEvent OnUp;
        [SerializeField] protected UnityEvent OnDown;

        /// <summary>
        /// Unscaled seconds the listener has been hovered by the gamepad pointer; it resets to 0
        /// whenever that stops.
        /// </summary>
        protected float selectedTime;
        /// <summary>
        /// Countdown to the next horizontal event; at 0 or less, the next frame with horizontal
        /// input fires.
        /// </summary>
        protected float tickTimeX;
        /// <summary>
        /// Unscaled seconds horizontal input has been held; 0 marks a fresh press, which selects
        /// the first wait time.
        /// </summary>
        protected float holdTimeX;
        protected float tickTimeY;
        protected float holdTimeY;

        //-----

        protected virtual void OnEnable()
        {
            selectedTime = 0;
            tickTimeX = 0;
            holdTimeX = 0;
            tickTimeY = 0;
            holdTimeY = 0;
        }

        /// <summary>
        /// Unlike OnEnable, this leaves the Y timers as they are; OnEnable clears them again before
        /// the next Update.
        /// </summary>
        protected virtual void OnDisable()
        {
            selectedTime = 0;
            tickTimeX = 0;
            holdTimeX = 0;
        }

        protected virtual void Update()
        {
            if (GHub.IsGamepad && inputListener.IsListenerReceivingInput() && GHub.inputLogic.GetPointerState(false).hoveringListener == inputListener) // If Selected
            {
                selectedTime += Time.unscaledDeltaTime;
                if (selectedTime > GHub.configInput.gamepad_snapping_moveConsecutiveWaitTime) // If Selected for enough Time
                {
                    var dpadAndJoystickValues = GHub.inputLogic.GetGamepadState().GetDpadAndLeftJoystickValue();
                    // Keeps only the stronger axis, so a diagonal fires one direction and a tie
                    // goes to X; e.g. (0.7, 0.7) becomes (0.7, 0).
                    if (Mathf.Abs(dpadAndJoystickValues.x) >= Mathf.Abs(dpadAndJoystickValues.y))
                    {
                        dpadAndJoystickValues.y = 0;
                    }
                    else
                    {
                        dpadAndJoystickValues.x = 0;
                    }

                    if (Mathf.Abs(dpadAndJoystickValues.x) > GHub.configInput.gamepad_snapping_deadZone) // Gamepad Dpad is Pressed
                    {
                        tickTimeX -= Time.unscaledDeltaTime;
                        if (tickTimeX <= 0) // If Tick Time passed
                        {
                            // With a first wait of 0.5 and a consecutive wait of 0.1, events fire
                            // on the first frame, then 0.5 s later, then every 0.1 s while held.
                            tickTimeX = holdTimeX == 0 ? GHub.configInput.gamepad_snapping_moveFirstWaitTime : GHub.configInput.gamepad_snapping_moveConsecutiveWaitTime;

                            if (dpadAndJoystickValues.x < 0 && OnLeft != null) // If Pressed Left
                            {
                                OnLeft.Invoke();
                            }
                            else if (dpadAndJoystickValues.x > 0 && OnRight != null) // If Pressed Right
                            {
                                OnRight.Invoke();
                            }
                        }

                        holdTimeX += Time.unscaledDeltaTime;
                    }
                    else if (Mathf.Abs(dpadAndJoystickValues.y) > GHub.configInput.gamepad_snapping_deadZone) // Gamepad Dpad is Pressed
                    {
                        tickTimeY -= Time.unscaledDeltaTime;
                        if (tickTimeY <= 0) // If Tick Time passed
                        {
                            tickTimeY = holdTimeY == 0 ? GHub.configInput.gamepad_snapping_moveFirstWaitTime : GHub.configInput.gamepad_snapping_moveConsecutiveWaitTime;

                            if (dpadAndJoystickValues.y < 0 && OnDown != null) // If Pressed Down
                            {
                                OnDown.Invoke();
                            }
                            else if (dpadAndJoystickValues.y > 0 && OnUp != null) // If Pressed Up
                            {
                                OnUp.Invoke();
                            }
                        }

                        holdTimeY += Time.unscaledDeltaTime;
                    }
                    else // Gamepad Dpad is Not Pressed
                    {
                        // Releasing both axes clears the timers, so the next press fires at once
                        // and waits the first wait time again.
                        tickTimeX = 0;
                        holdTimeX = 0;
                        tickTimeY = 0;
                        holdTimeY = 0;
                    }
                }
            }
            else // If NOT Selected
            {
                selectedTime = 0;
                tickTimeX = 0;
                holdTimeX = 0;
                tickTimeY = 0;
                holdTimeY = 0;
            }
        }
    }
}
