/*
 * A list asset of cursor specs that also names two entries directly, pointer and interact.
 */
using UnityEngine;

namespace Game
{

    [CreateAssetMenu(fileName = "BaseMouseCursorSpecs", menuName = "Spec/Global/Input/MouseCursors/BaseList")]
    public class BaseMouseCursorSpecs : BaseSpecList<BaseMouseCursorSpec>
    {
        public BaseMouseCursorSpec pointer;
        public BaseMouseCursorSpec interact;
    }
}
