/*
 * Localized text asset holding one string for each supported language beyond the en and es fields
 * it inherits. GetText returns the field that matches the language code reported by
 * LanguageManager. TranslationFiller writes these fields, and TranslationLanguage defines the
 * codes the switch matches.
 */
using UnityEngine;

namespace Game
{
    [CreateAssetMenu(fileName = "Translation", menuName = "Global/Translations/Single")]
    public class Translation : BaseTranslation
    {
        //Translations
        [TextArea(5, 20)]
        public string de = "";
        /// <summary>
        /// TextArea shows each language field as a multi-line box in the inspector, 5 to 20 lines
        /// high.
        /// </summary>
        [TextArea(5, 20)]
        public string fr = "";
        [TextArea(5, 20)]
        public string ru = "";
        [TextArea(5, 20)]
        public string jp = "";
        [TextArea(5, 20)]
        public string zh_cn = "";
        [TextArea(5, 20)]
        public string zh_tw = "";
        [TextArea(5, 20)]
        public string kr = "";
        [TextArea(5, 20)]
        public string pt_br = "";
        [TextArea(5, 20)]
        public string tr = "";
        [TextArea(5, 20)]
        public string pl = "";

        //Main Methods
        public override string GetText()
        {
            string result;
            // Codes are compared as strings against the TranslationLanguage constants; ES is
            // reached through the base class, since it is not declared here.
            string currentLang = BasePersistentSingleton<LanguageManager>.Instance.GetTranslationLanguage();
            switch (currentLang)
            {
                case TranslationLanguage.ES:
                    result = es;
                    break;
                case TranslationLanguage.DE:
                    result = de;
                    break;
                case TranslationLanguage.FR:
                    result = fr;
                    break;
                case TranslationLanguage.RU:
                    result = ru;
                    break;
                case TranslationLanguage.JP:
                    result = jp;
                    break;
                case TranslationLanguage.ZH_CN:
                    result = zh_cn;
                    break;
                case TranslationLanguage.ZH_TW:
                    result = zh_tw;
                    break;
                case TranslationLanguage.KR:
                    result = kr;
                    break;
                case TranslationLanguage.PT_BR:
                    result = pt_br;
                    break;
                case TranslationLanguage.TR:
                    result = tr;
                    break;
                case TranslationLanguage.PL:
                    result = pl;
                    break;
                default:
                    // Any unmatched code, including English, returns en.
                    result = en;
                    break;
            }
            return result;
        }
    }
}
