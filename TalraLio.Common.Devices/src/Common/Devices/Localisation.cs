/*
 * Picks the culture from the locale ID last stored in the current user's registry, falling back to
 * en-GB.
 */
using System.Globalization;
using Microsoft.Win32;

namespace TalraLio.Common.Devices
{
	public static class Localisation
	{
		private const string LANGUAGES_SUBKEY = @"Software\TalraLio\TotalSpeech\Languages\";
		private const string LASTUSEDLOCALE_VALUENAME = "LastUsedLocale";

		private const string DEFAULT_CULTURE = "en-GB";

		public static CultureInfo GetConfiguredCulture()
		{
			var culture = new CultureInfo(DEFAULT_CULTURE);
			using (var key = Registry.CurrentUser.OpenSubKey(LANGUAGES_SUBKEY))
			{
				if (key != null)
				{
					try
					{
						// A missing value yields 0 and keeps the default; a non-integer value or
						// an unknown LCID throws, is swallowed, and also leaves en-GB.
						var lcid = (int)key.GetValue(LASTUSEDLOCALE_VALUENAME, 0);
						if (lcid > 0)
						{
							culture = new CultureInfo(lcid);
						}
					}
					catch { }
				}
			}

			return culture;
		}
	}
}
