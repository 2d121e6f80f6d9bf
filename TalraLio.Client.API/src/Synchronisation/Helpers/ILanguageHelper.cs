using System.Globalization;

namespace TalraLio.Client.API.Synchronisation.Helpers
{
    /// <summary>
    /// The public surface of <see cref="LanguageHelper"/> that its callers use (written from that class; the interface was missing).
    /// </summary>
    public interface ILanguageHelper
    {
        Language GetBestMatch(int locale);
    }
}
