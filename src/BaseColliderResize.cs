/*
 * Sets a circle collider's radius to one of two serialized values, using the gamepad value while
 * the hub reports gamepad input. The radius is reapplied on enable, every frame, and on disable
 * when both the hub and device manager instances still exist.
 */
using UnityEngine;

namespace Game
{
    public class BaseColliderResize : MonoBehaviour
    {
        private GlobalHub GHub => GlobalHub.Instance;

        [SerializeField] protected float normalRadius;
        [SerializeField] protected float gamepadRadius;

        [SerializeField] protected CircleCollider2D elementToResize;

        protected virtual void OnEnable()
        {
            ResizeElement();
        }

        protected virtual void OnDisable()
        {
            if (GlobalHub.HasInstace() && DeviceManager.HasInstace())
            {
                ResizeElement();
            }
        }

        protected virtual void Update()
        {
            ResizeElement();
        }

        protected virtual void ResizeElement()
        {
            elementToResize.radius = GHub.IsGamepad ? gamepadRadius : normalRadius;
        }
    }
}
