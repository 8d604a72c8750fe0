using TMPro;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// 2D counterpart with the same timeline, but it has no camera facing and ends with an
    /// immediate Destroy.
    /// </summary>
    public class BaseFloatingText2D : MonoBehaviour
    {

        public bool useScaledTime = true;
        public string text = "";
        public int fontSize = 10;
        public Color color = Color.white;

        public float speedY = 3;
        public float speedX = 0;

        public float waitStartTime = 0;
        public float waitEndTime = 0.5f;

        public float travelTime = 2;
        protected bool traveling = false;

        protected float currentTime = 0;

        protected virtual void Start()
        {
            // Initialize the text.
            TextMeshPro t = GetComponent<TextMeshPro>();
            t.text = this.text;
            t.fontSize = this.fontSize;
            t.color = this.color;
        }

        protected virtual void Update()
        {
            this.currentTime += this.useScaledTime?Time.deltaTime:Time.unscaledDeltaTime;
            if (this.currentTime >= this.waitStartTime && this.currentTime <= this.waitStartTime + this.travelTime && !traveling)
            {
                this.traveling = true;
                // Same direction-and-magnitude split as the 3D version, but only in the XY plane.
                BaseTravel2D.WithSpeedInTime(this.gameObject, new Vector2(this.speedX, this.speedY).normalized, new Vector2(this.speedX, this.speedY).magnitude, this.travelTime);
            }
            else if (this.currentTime > this.waitStartTime + this.travelTime + this.waitEndTime)
            {
                Destroy(this.gameObject);
            }
        }
    }
}
