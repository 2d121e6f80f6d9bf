/*
 * Settings content contract for display language: a flag for using the Windows display language,
 * the list of offered cultures, and the selected culture.
 */
using TalraLio.Client.Common.Infrastructure.Interfaces;
using System.Collections.Generic;
using System.Globalization;

namespace TalraLio.Client.Module.Settings.ViewModel
{
    public interface ILanguagePreferencesViewModel : ISettingsContentViewModel
    {
        bool UseWindowsDisplayLanguage { get; set; }
        List<CultureInfo> DisplayLanguages { get; }
        CultureInfo SelectedDisplayLanguage { get; set; }
    }
}
