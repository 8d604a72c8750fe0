using TMPro;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Rolls a displayed number toward count at up to step units per second instead of jumping.
    /// </summary>
    public class BaseCounterLabelUI : MonoBehaviour
    {
        public bool useScaledTime;

        public int count;
        public int step = 1000;

        protected int showCount;
        protected TextMeshProUGUI text;

        protected virtual void Awake()
        {
            text = GetComponent<TextMeshProUGUI>();
        }

        protected virtual void Update()
        {
            if (count != showCount)
            {
                // The rounded value is stored back, so a step per frame under 0.5 rounds to no
                // change and the label stalls.
                showCount = Mathf.RoundToInt(Mathf.MoveTowards(showCount, count, step * (useScaledTime ? Time.deltaTime : Time.unscaledDeltaTime)));
                text.text = showCount.ToString();
            }
        }

        protected virtual void OnEnable()
        {
            // Enabling snaps straight to count so no old roll plays out; text is set in Awake,
            // which runs first.
            showCount = count;
            text.text = showCount.ToString();
        }
    }
}
