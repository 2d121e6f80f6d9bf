using System.Collections.Generic;
using System.Globalization;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// The client's languages and the culture to use for a given one.
    /// </summary>
    public interface IClientLanguageUtilities
    {
        List<CultureInfo> SupportedLanguages { get; }

        CultureInfo GetSupportedCulture(CultureInfo culture);
    }
}
