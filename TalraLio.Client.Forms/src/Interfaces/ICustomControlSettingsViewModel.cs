/*
 * Exposes a settable CustomControlViewModel for custom control settings.
 */
using TalraLio.Client.Forms.ViewModels;

namespace TalraLio.Client.Forms.Interfaces
{
    public interface ICustomControlSettingsViewModel
    {
        CustomControlViewModel CustomControlViewModel { get; set; }
    }
}
