/*
 * Forwards each change of this object's rect dimensions to the hub's wrapper resize.
 */
using UnityEngine;

namespace Game
{
    public class BaseCanvasResizeListener : MonoBehaviour
    {
        private GlobalHub GHub => GlobalHub.Instance;

        protected virtual void OnRectTransformDimensionsChange()
        {
            GHub.ResizeWrapper();
        }
    }
}
