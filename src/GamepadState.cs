/*
 * Game-side gamepad state type that adds nothing to BaseGamepadState.
 */
using UnityEngine;

namespace Game
{
    public class GamepadState : BaseGamepadState
    {
    }
}
