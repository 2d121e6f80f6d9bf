/*
 * Picks the supported Language that best matches a numeric culture identifier.
 */
namespace TalraLio.Client.Oidc
{
    public interface ILanguageHelper
    {
        Language GetBestMatch(int locale);
    }
}
