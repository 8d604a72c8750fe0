/*
 * Asset holding the gamepad cursor specs for the build, demolish and potion cursors, on top of the
 * base list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "GamepadCursorSpecs", menuName = "Spec/Global/Input/GamepadCursors/List")]
    public class GamepadCursorSpecs : BaseGamepadCursorSpecs
    {
        public BaseGamepadCursorSpec build;
        public BaseGamepadCursorSpec demolish;
        public BaseGamepadCursorSpec potion;
    }
}
