/*
 * Holds a chosen quantity for one resource, kept between zero and the lower of a cap and the stock
 * held, and reports whether it reaches a minimum. Each change re-clamps the value and rewrites the
 * count and availability labels.
 */
using TMPro;
using UnityEngine;

namespace Game
{
    
    public class ExpeditionStartInventoryCounter : MonoBehaviour
    {

        #region Public

        [HideInInspector]
        public int current;

        public void Init(int max, int available, int required)
        {
            this.max = max;
            this.available = available;
            this.required = required;
            // Starts at the cap, then UpdateCurrent clamps it down; for example, max 10 with 6
            // available shows 6/10.
            current = max;

            UpdateCurrent();
        }

        public void PressMax()
        {
            current = max;
            UpdateCurrent();
        }

        public void PressAdd(int dir)
        {
            // dir is a signed step; overshooting below zero or past the limit is undone by the
            // clamp in UpdateCurrent.
            current += dir;
            UpdateCurrent();
        }

        public bool HasRequired()
        {
            return current >= required;
        }
        #endregion

        #region Serialized

        [SerializeField]
        private TextMeshProUGUI currentText = default;

        [SerializeField] 
        private TextMeshProUGUI availableText = default;

        #endregion
        
        #region Getters

        private LevelHub Hub => LevelHub.Instance;

        #endregion

        #region Private

        private int max;
        private int available;
        private int required;

        private void UpdateCurrent()
        {
            current = Mathf.Clamp(current, 0, Mathf.Min(max, available));
            currentText.text = current + "/" + max;

            availableText.text = Hub.configText.expedition_countAvailableTran.GetText().Replace("{v0}", available.ToString());
            
            // The red required note appears only while current is below required, so with required
            // 0 it never shows.
            if (current < required)
                availableText.text += "\n<color=red>(" + Hub.configText.expedition_countRequiredTran.GetText().Replace("{v0}", required.ToString()) + ")</color>";
        }
        #endregion


    }
}
