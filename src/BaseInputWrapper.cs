/*
 * Gives callers one static read each for keys, mouse buttons and position, touches and gamepad
 * buttons, always taken from the device's current instance at the moment of the call. Every read
 * checks for its device first, so a missing keyboard, mouse, touchscreen or gamepad gives false,
 * zero or no touches. GetTouchCount and GetTouch both build their list from the same per-frame
 * device state, so within one frame an index below the count is valid for GetTouch.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;

namespace Game
{
    /// <summary>
    /// Reads the Input System's current keyboard, mouse, touchscreen and gamepad in the old
    /// Input-class terms. A missing device reads as nothing pressed, zero or no touches.
    /// </summary>
    public static class BaseInputWrapper
    {
        public static bool GetKey(Key key)
        {
            return Keyboard.current != null && Keyboard.current[key].isPressed;
        }

        /// <summary>
        /// Old key codes go to the key of the same name (Space, Escape, Tab...).
        /// </summary>
        public static bool GetKey(KeyCode key)
        {
            // The key code is turned into its name and parsed as a Key, case-sensitively. A key
            // code whose name has no Key member reads as not pressed.
            return Enum.TryParse(key.ToString(), out Key newKey) && GetKey(newKey);
        }

        public static bool GetKeyDown(Key key)
        {
            // True only in the frame the key went down, unlike GetKey, which stays true while it
            // is held.
            return Keyboard.current != null && Keyboard.current[key].wasPressedThisFrame;
        }

        /// <summary>
        /// All three mouse button reads go through GetMouseButtonControl. An index other than 0, 1
        /// or 2, or a missing mouse, reads as false.
        /// </summary>
        public static bool GetMouseButton(int button)
        {
            ButtonControl control = GetMouseButtonControl(button);
            return control != null && control.isPressed;
        }

        public static bool GetMouseButtonDown(int button)
        {
            ButtonControl control = GetMouseButtonControl(button);
            return control != null && control.wasPressedThisFrame;
        }

        public static bool GetMouseButtonUp(int button)
        {
            ButtonControl control = GetMouseButtonControl(button);
            return control != null && control.wasReleasedThisFrame;
        }

        public static Vector2 GetMousePosition()
        {
            // Position is in screen pixels; with no mouse it is the zero vector.
            return Mouse.current != null ? Mouse.current.position.ReadValue() : Vector2.zero;
        }

        public static Vector2 GetMousePositionDelta()
        {
            return Mouse.current != null ? Mouse.current.delta.ReadValue() : Vector2.zero;
        }

        public static Vector2 GetMouseScrollDelta()
        {
            return Mouse.current != null ? Mouse.current.scroll.ReadValue() : Vector2.zero;
        }

        public static int GetTouchCount()
        {
            // The count includes touches lifted this frame.
            return GetActiveTouches().Count;
        }

        public static BaseTouchData GetTouch(int index)
        {
            // The index runs over the filtered list, not the touchscreen's own slots. An index at
            // or past GetTouchCount throws from the list.
            TouchControl touch = GetActiveTouches()[index];
            BaseTouchData touchData = new BaseTouchData();
            touchData.position = touch.position.ReadValue();
            // fingerIndex is the touch id, which can differ from the index passed in.
            touchData.fingerIndex = touch.touchId.ReadValue();
            // Ended and Canceled both become ended. Any other phase, such as None, leaves phase at
            // its default.
            switch (touch.phase.ReadValue())
            {
                case UnityEngine.InputSystem.TouchPhase.Began:
                    touchData.phase = BaseTouchPhase.began;
                    break;
                case UnityEngine.InputSystem.TouchPhase.Moved:
                    touchData.phase = BaseTouchPhase.moved;
                    break;
                case UnityEngine.InputSystem.TouchPhase.Stationary:
                    touchData.phase = BaseTouchPhase.stationary;
                    break;
                case UnityEngine.InputSystem.TouchPhase.Ended:
                case UnityEngine.InputSystem.TouchPhase.Canceled:
                    touchData.phase = BaseTouchPhase.ended;
                    break;
            }
            return touchData;
        }

        public static bool GetAnyKeyDown()
        {
            return Keyboard.current != null && Keyboard.current.anyKey.wasPressedThisFrame;
        }

        public static bool GetAnyMouseButtonDown()
        {
            // Only the left, right and middle buttons are checked.
            return GetMouseButtonDown(0) || GetMouseButtonDown(1) || GetMouseButtonDown(2);
        }

        public static bool GetGamepadAnyButtonDown()
        {
            Gamepad gamepad = Gamepad.current;
            if (gamepad != null)
            {
                // Sixteen controls are checked, with the triggers read as buttons. The first one
                // pressed this frame ends the search.
                foreach (ButtonControl button in new ButtonControl[] { gamepad.buttonSouth, gamepad.buttonEast, gamepad.buttonWest, gamepad.buttonNorth, gamepad.leftShoulder, gamepad.rightShoulder, gamepad.leftTrigger, gamepad.rightTrigger, gamepad.leftStickButton, gamepad.rightStickButton, gamepad.startButton, gamepad.selectButton, gamepad.dpad.up, gamepad.dpad.down, gamepad.dpad.left, gamepad.dpad.right })
                {
                    if (button.wasPressedThisFrame)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 0 is left, 1 right and 2 middle, as in the old Input class.
        /// </summary>
        private static ButtonControl GetMouseButtonControl(int button)
        {
            Mouse mouse = Mouse.current;
            if (mouse != null)
            {
                switch (button)
                {
                    case 0: return mouse.leftButton;
                    case 1: return mouse.rightButton;
                    case 2: return mouse.middleButton;
                }
            }
            return null;
        }

        /// <summary>
        /// Fingers down, plus those lifted this frame so their end still reaches the callers.
        /// </summary>
        private static List<TouchControl> GetActiveTouches()
        {
            // The list is built fresh on each call and keeps the touchscreen's order.
            List<TouchControl> touches = new List<TouchControl>();
            if (Touchscreen.current != null)
            {
                foreach (TouchControl touch in Touchscreen.current.touches)
                {
                    if (touch.press.isPressed || touch.press.wasReleasedThisFrame)
                    {
                        touches.Add(touch);
                    }
                }
            }
            return touches;
        }
    }
}
