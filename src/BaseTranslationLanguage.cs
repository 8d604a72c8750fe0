/*
 * String language codes, also used as CSV column keys when filling translations.
 */
namespace Game
{
    public class BaseTranslationLanguage
    {
        public const string EN = "EN";
        public const string ES = "ES";
    }
}
