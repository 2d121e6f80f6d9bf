using System;
using System.Windows.Forms;

namespace TalraLio.Client.Audio.Settings
{
    /// <summary>
    /// Hidden window receiving settings notifications.
    /// </summary>
    public interface IHiddenNotificationWindow : IDisposable
    {
        event EventHandler<SettingEventArgs> SettingEvent;

        void CreateHandle(CreateParams createParams);
    }
}
