/*
 * Applies the nth font, font size range and colour from shared value assets to a TextMeshProUGUI
 * on this object; objects without one are left alone, and null assets or lookups keep the current
 * settings.
 */
using TMPro;
using UnityEngine;

namespace Game
{
    public class BaseUIFormatter_Text : MonoBehaviour
    {
        #region Variables

        [Header("Values")]
        [SerializeField] protected BaseUIValue_Font font;
        [SerializeField] protected BaseUIValue_FloatRange fontSizeRange;
        [SerializeField] protected BaseUIValue_Color color;

        #endregion

        #region Methods

        public virtual void Apply(int n)
        {
            if (this.gameObject.TryGetComponent(out TextMeshProUGUI tmpText))
            {
                if (font != null && font.Get(n) != null)
                {
                    tmpText.font = font.Get(n);
                }

                // A range entry switches on auto sizing, so the text scales between its min and
                // max instead of using a fixed size.
                if (fontSizeRange != null && fontSizeRange.Get(n) != null)
                {
                    tmpText.enableAutoSizing = true;
                    tmpText.fontSizeMin = fontSizeRange.Get(n).min;
                    tmpText.fontSizeMax = fontSizeRange.Get(n).max;
                }

                if (color != null)
                {
                    if (color.Get(n).HasValue)
                    {
                        tmpText.color = color.Get(n).Value;
                    }
                }
            }
        }

        #endregion
    }
}
