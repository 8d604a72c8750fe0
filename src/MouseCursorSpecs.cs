/*
 * Asset holding the mouse cursor specs for the build, demolish and potion cursors, on top of the
 * base list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "MouseCursorSpecs", menuName = "Spec/Global/Input/MouseCursors/List")]
    public class MouseCursorSpecs : BaseMouseCursorSpecs
    {
        public BaseMouseCursorSpec build;
        public BaseMouseCursorSpec demolish;
        public BaseMouseCursorSpec potion;
    }
}
