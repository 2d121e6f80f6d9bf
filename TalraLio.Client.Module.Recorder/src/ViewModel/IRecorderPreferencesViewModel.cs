/*
 * Recorder preferences settings page with a modified flag and a bring-to-front option.
 */
using TalraLio.Client.Common.Infrastructure.Interfaces;

namespace TalraLio.Client.Module.Recorder.ViewModel
{
    public interface IRecorderPreferencesViewModel : ISettingsContentViewModel
    {
        bool Modified { get; set; }
        bool BringToFront { get; set; }
    }
}
