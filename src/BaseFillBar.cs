/*
 * Drives a world-space bar whose width is Percent, applied as X scale, while its parent object
 * carries position and rotation. Each frame the parent is moved to a followed object plus an
 * offset and turned to match the camera. Show, SetParent and Delete all act on that parent.
 */
using UnityEngine;

namespace Game
{
    public class BaseFillBar : MonoBehaviour
    {
        public Camera cam;

        protected float _percent = 1f;
        public float Percent
        {
            get
            {
                return _percent;
            }

            set
            {
                _percent = value;
                UpdatePercent();
            }
        }

        protected GameObject follow;
        protected Vector3 followOffset;

        protected GameObject parent;

        /// <summary>
        /// The bar needs a parent transform here; without one, transform.parent is null and Awake
        /// throws.
        /// </summary>
        protected virtual void Awake()
        {
            parent = gameObject.transform.parent.gameObject;
        }

        protected virtual void UpdatePercent()
        {
            // Clamping writes back to _percent, so setting Percent to 1.3 leaves Percent reading
            // 1.
            _percent = Mathf.Clamp(_percent, 0f, 1f);
            transform.SetLocalScaleX(_percent, false);
        }

        protected virtual void UpdatePosition()
        {
            if (follow != null)
            {
                parent.transform.position = follow.transform.position + followOffset;
            }

            AlignWithCamera(cam);
        }

        public virtual void SetParent(GameObject g)
        {
            parent.transform.parent = g.transform;
        }

        public virtual void FollowObject(GameObject g, Vector3 offset)
        {
            follow = g;
            followOffset = offset;
        }

        /// <summary>
        /// Copying the camera's Euler angles makes the bar face the same way the camera does.
        /// </summary>
        public virtual void AlignWithCamera(Camera cam)
        {
            parent.transform.eulerAngles = cam.transform.eulerAngles;
        }

        protected virtual void Update()
        {
            UpdatePosition();
        }

        public virtual void Show(bool s)
        {
            parent.SetActive(s);

            if (s)
            {
                UpdatePosition();
            }
        }

        public virtual void Delete()
        {
            Destroy(parent);
        }

    }
}
