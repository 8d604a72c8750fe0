/*
 * Stores a cursor texture and a Vector2 offset as a creatable spec asset.
 */
using UnityEngine;

namespace Game
{

    [CreateAssetMenu(fileName = "BaseMouseCursorSpec", menuName = "Spec/Global/Input/MouseCursors/BaseSingle")]
    public class BaseMouseCursorSpec : BaseSpec
    {

        public Texture2D cursor;
        public Vector2 offset = Vector2.zero;

    }
}
