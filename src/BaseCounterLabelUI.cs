/*
 * Animates a TextMeshPro number from the value it shows toward count at step units per second, on
 * scaled or unscaled time, while enabling the component snaps the label straight to count.
 */
using TMPro;
using UnityEngine;

namespace Game
{
    public class BaseCounterLabelUI : MonoBehaviour
    {
        public bool useScaledTime;

        public int count;
        public int step = 1000;

        protected int showCount;
        protected TextMeshProUGUI text;

        private float showValue;

        protected virtual void Awake()
        {
            text = GetComponent<TextMeshProUGUI>();
        }

        /// <summary>
        /// Example: count jumps from 0 to 2500 with step 1000, so the label climbs for 2.5 seconds
        /// before it matches.
        /// </summary>
        protected virtual void Update()
        {
            if (count != showCount)
            {
                // The unrounded value is kept between frames, so a small step per frame still
                // adds up and the label reaches count.
                if (Mathf.RoundToInt(showValue) != showCount)
                    showValue = showCount;
                showValue = Mathf.MoveTowards(showValue, count, step * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime));
                showCount = Mathf.RoundToInt(showValue);
                text.text = showCount.ToString();
            }
        }

        protected virtual void OnEnable()
        {
            showCount = count;
            showValue = count;
            text.text = showCount.ToString();
        }
    }
}
