/*
 * Maps the operating system language to a translation code for the default language. It also steps
 * the current translation forward or backward through a fixed ring of twelve codes.
 * SetNextLanguage and SetPreviousLanguage read the current code with GetTranslationLanguage, look
 * up its neighbour, and pass it to ChangeLanguage.
 */
namespace Game
{
	using UnityEngine;

	public class LanguageManager : BaseLanguageManager
	{
        protected override string GetDefaultLanguage()
        {
			string language = "";

			switch (Application.systemLanguage)
            {
				case SystemLanguage.Spanish: language = "ES"; break;
				case SystemLanguage.German: language = "DE"; break;
				case SystemLanguage.French: language = "FR"; break;
				case SystemLanguage.Russian: language = "RU"; break;

				case SystemLanguage.Japanese: language = "JP"; break;
				case SystemLanguage.ChineseSimplified: language = "ZH_CN"; break;
				case SystemLanguage.ChineseTraditional: language = "ZH_TW"; break;
				case SystemLanguage.Korean: language = "KR"; break;

				case SystemLanguage.Portuguese: language = "PT_BR"; break;
				case SystemLanguage.Turkish: language = "TR"; break;
				case SystemLanguage.Polish: language = "PL"; break;

				// Any system language not listed above, including English itself, falls back to
				// EN.
				default: language = "EN"; break;
            }

			return language;
		}

        public override void SetPreviousLanguage()
        {
			string language = GetTranslationLanguage();
			// This is the reverse of the ring in SetNextLanguage, so EN steps back to PL and ES
			// steps back to EN. An unrecognised code resets to EN.
			language = language switch
			{
				"EN" => "PL",
				"PL" => "TR",
				"TR" => "PT_BR",
				"PT_BR" => "KR",
				"KR" => "ZH_TW",
				"ZH_TW" => "ZH_CN",
				"ZH_CN" => "JP",
				"JP" => "RU",
				"RU" => "FR",
				"FR" => "DE",
				"DE" => "ES",
				"ES" => "EN",

				_ => "EN",
			};
			ChangeLanguage(language);
		}

        public override void SetNextLanguage()
        {
			string language = GetTranslationLanguage();
			// The ring runs EN, ES, DE, FR, RU, JP, ZH_CN, ZH_TW, KR, PT_BR, TR, PL and wraps back
			// to EN. Any other code resets to EN.
			language = language switch
			{
				"EN" => "ES",
				"ES" => "DE",
				"DE" => "FR",
				"FR" => "RU",
				"RU" => "JP",
				"JP" => "ZH_CN",
				"ZH_CN" => "ZH_TW",
				"ZH_TW" => "KR",
				"KR" => "PT_BR",
				"PT_BR" => "TR",
				"TR" => "PL",
				"PL" => "EN",

				_ => "EN",
			};
			ChangeLanguage(language);
		}
    }
}
