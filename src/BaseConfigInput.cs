/*
 * Editor asset that groups input tuning values: hover and click audio, mouse cursor specs, tooltip
 * hover timing, gamepad button and cursor specs, and gamepad cursor movement and snapping
 * parameters. It carries no logic of its own; values are set in the inspector, and each header
 * only groups the fields there.
 */
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Made from the editor's Create menu under Config/Global/BaseInput, so each configuration is a
    /// separate asset file.
    /// </summary>
    [CreateAssetMenu(fileName = "BaseConfigInput", menuName = "Config/Global/BaseInput")]
    public class BaseConfigInput : ScriptableObject
    {
        [Header("Misc")]
        public BaseAudioElement hoverAudio;
        public BaseAudioElement clickAudio;

        [Header("Mouse")]
        public BaseMouseCursorSpecs mouseCursorSpecs;
        public float doubleClickTimeTime;
        public float sidescrollOffset;

        [Header("Tooltips")]
        public float tooltipsPointerMoveMax;
        public float tooltipsHoverTime;

        [Header("Gamepads Input")]
        public BaseGamepadButtonSpecs gamepadButtonSpecs;
        public BaseGamepadCursorSpecs gamepadCursorSpecs;
        public float gamepad_tooltipsHoverTime;

        [Header("Gamepad Cursor")]
        public float gamepad_cursor_moveSpeed;
        public float gamepad_cursor_moveOverListenerSpeed;
        public float gamepad_cursor_autoSnapTime;
        public float gamepad_cursor_moveFirstWaitTime;
        public float gamepad_cursor_moveConsecutiveWaitTime;

        [Header("Gamepad Snapping")]
        public float gamepad_snapping_moveFirstWaitTime;
        public float gamepad_snapping_moveConsecutiveWaitTime;
        public float gamepad_snapping_deadZone;
        public float gamepad_snapping_limitDistance;
        public float gamepad_snapping_allowedAngle;
        public float gamepad_snapping_perpendicularFactor;
        public float gamepad_snapping_paralelFactor;
    }
}
