using TMPro;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// World-space text that waits waitStartTime, drifts for travelTime, lingers waitEndTime, then
    /// removes itself. The total lifetime with the defaults is 0 + 2 + 0.5 = 2.5 seconds.
    /// </summary>
    public class BaseFloatingText : MonoBehaviour
    {

        /// <summary>
        /// Must be assigned before the first Update; the billboarding reads it every frame.
        /// </summary>
        public Camera cam;

        public bool useScaledTime = true;

        public string text = "";
        public int fontSize = 10;
        public Color color = Color.white;

        public float speedY = 3;
        public float speedX = 0;
        public float speedZ = 0;

        public float waitStartTime = 0;
        public float waitEndTime = 0.5f;

        public float travelTime = 2;
        protected bool traveling = false;

        protected float currentTime = 0;

        protected virtual void Start()
        {
            // Initialize the text.
            TextMeshPro t = GetComponent <TextMeshPro>();
            t.text = this.text;
            t.fontSize = this.fontSize;
            t.color = this.color;
        }

        protected virtual void Update()
        {
            // Unscaled time keeps the text moving while the game is paused with timeScale 0.
            this.currentTime += this.useScaledTime?Time.deltaTime:Time.unscaledDeltaTime;
            // The traveling flag makes the move start only once. If one frame's delta carries
            // currentTime past the whole travel window, the text never moves and only waits to be
            // removed.
            if (this.currentTime >= this.waitStartTime && this.currentTime <= this.waitStartTime + this.travelTime && !traveling)
            {
                traveling = true;
                // The speed vector is split into direction and magnitude. For example, speedX 3
                // and speedY 4 travel along (0.6, 0.8) at 5 units per second. A zero vector
                // normalizes to zero, so the text then stays put.
                BaseTravel.WithSpeedInTime(gameObject, new Vector3 (this.speedX, this.speedY, this.speedZ).normalized, new Vector3(this.speedX, this.speedY, this.speedZ).magnitude, this.travelTime);
            }
            else if (this.currentTime > this.waitStartTime + this.travelTime + this.waitEndTime)
            {
                // Removal goes through a transition instead of an instant Destroy. Update keeps
                // running until the object is gone, so this call can repeat on later frames.
                gameObject.RemoveWithTransition(true, true);
            }
            // Copies the camera's local rotation so the text faces the view. This matches a world
            // rotation only while the camera has no rotated parent.
            this.transform.localRotation = this.cam.transform.localRotation;
        }

    }
}
