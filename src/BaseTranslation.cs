/*
 * Stores English and Spanish texts in an asset. GetText returns the text for the language
 * manager's current language and falls back to English for any other value, while GetDefaultText
 * always returns English.
 */
using UnityEngine;

namespace Game
{
    public class BaseTranslation : ScriptableObject
    {
        [TextArea(5, 20)]
        public string en = "";
        [TextArea(5, 20)]
        public string es = "";

        public virtual string GetDefaultText()
        {
            return en;
        }

        public virtual string GetText()
        {
            switch (LanguageManager.Instance.GetTranslationLanguage())
            {
                case BaseTranslationLanguage.ES:
                    return es;
                case BaseTranslationLanguage.EN:
                default:
                    return en;
            }
        }
    }
}
