/*
 * Language code constants for the languages added on top of the base set; Translation.GetText
 * switches on them, and the same strings are the row keys TranslationFiller reads.
 */
using UnityEngine;

namespace Game
{
    public class TranslationLanguage : BaseTranslationLanguage
    {
        /// <summary>
        /// Being const strings lets them serve as case labels in the switch in Translation.GetText.
        /// </summary>
        public const string DE = "DE";
        public const string FR = "FR";
        public const string RU = "RU";
        public const string JP = "JP";
        public const string ZH_CN = "ZH_CN";
        public const string ZH_TW = "ZH_TW";
        public const string KR = "KR";
        public const string PT_BR = "PT_BR";
        public const string TR = "TR";
        public const string PL = "PL";
    }
}
