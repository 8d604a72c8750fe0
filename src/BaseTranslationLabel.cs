/*
 * Writes the assigned translation's current-language text into a TextMeshPro label each time the
 * component is enabled, and leaves the label unchanged when no translation is set.
 */
using TMPro;
using UnityEngine;

namespace Game
{
    public class BaseTranslationLabel : MonoBehaviour
    {
        public TextMeshProUGUI labelText;
        public BaseTranslation translationTran;

        protected virtual void OnEnable()
        {
            UpdateText();
        }

        public virtual void UpdateText()
        {
            if (translationTran != null)
            {
                labelText.text = translationTran.GetText();
            }
        }
    }
}
