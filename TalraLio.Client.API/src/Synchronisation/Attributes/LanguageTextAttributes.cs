/*
 * String constants naming the guid, locale and text attribute keys of a language text record.
 */
namespace TalraLio.Client.API.Synchronisation.Attributes
{
    public class LanguageTextAttributes
    {
        public const string guid = "guid";
        public const string locale = "locale";
        public const string text = "text";
    }
}
