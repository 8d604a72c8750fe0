/*
 * Input config asset whose getters return the base cursor spec fields cast to this game's
 * MouseCursorSpecs and GamepadCursorSpecs types.
 */
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "ConfigInput", menuName = "Config/Global/Input")]
    public class ConfigInput : BaseConfigInput
    {
        //Getters
        public new MouseCursorSpecs MouseCursorSpecs { get { return (MouseCursorSpecs)mouseCursorSpecs; } }
        public new GamepadCursorSpecs GamepadCursorSpecs { get { return (GamepadCursorSpecs)gamepadCursorSpecs; } }
    }
}
