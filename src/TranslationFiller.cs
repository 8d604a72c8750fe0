/*
 * Updates a Translation asset from one row of imported text keyed by language code, and reports
 * whether anything changed so the caller knows whether to save.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class TranslationFiller : BaseTranslationFiller
    {
        //Main Methods
        protected override bool FillTranslation(BaseTranslation tran, Dictionary<string, string> l)
        {
            // Explicit cast: the asset must be a Translation, or this throws InvalidCastException.
            Translation translation = (Translation)tran;
            bool hasToSave = false;
            // Each language is compared first and written only when it differs. A row missing any
            // of the twelve keys throws KeyNotFoundException from the dictionary indexer.
            if (translation.en != l["EN"])
            {
                translation.en = l["EN"];
                hasToSave = true;
            }
            if (translation.es != l["ES"])
            {
                translation.es = l["ES"];
                hasToSave = true;
            }
            if (translation.de != l["DE"])
            {
                translation.de = l["DE"];
                hasToSave = true;
            }
            if (translation.fr != l["FR"])
            {
                translation.fr = l["FR"];
                hasToSave = true;
            }
            if (translation.jp != l["JP"])
            {
                translation.jp = l["JP"];
                hasToSave = true;
            }
            if (translation.ru != l["RU"])
            {
                translation.ru = l["RU"];
                hasToSave = true;
            }
            if (translation.zh_cn != l["ZH_CN"])
            {
                translation.zh_cn = l["ZH_CN"];
                hasToSave = true;
            }
            if (translation.zh_tw != l["ZH_TW"])
            {
                translation.zh_tw = l["ZH_TW"];
                hasToSave = true;
            }
            if (translation.kr != l["KR"])
            {
                translation.kr = l["KR"];
                hasToSave = true;
            }
            if (translation.pt_br != l["PT_BR"])
            {
                translation.pt_br = l["PT_BR"];
                hasToSave = true;
            }
            if (translation.tr != l["TR"])
            {
                translation.tr = l["TR"];
                hasToSave = true;
            }
            if (translation.pl != l["PL"])
            {
                translation.pl = l["PL"];
                hasToSave = true;
            }
            // True if at least one field changed; an identical row leaves the asset untouched and
            // returns false.
            return hasToSave;
        }
    }
}
