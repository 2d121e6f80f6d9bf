using System;
using System.ComponentModel;

namespace TalraLio.Client.Shell.ViewModel
{
    /// <summary>What the shell window (Shell.xaml.cs) reads from its data context (ShellViewModel).</summary>
    public interface IShellViewModel
    {
        event Action<CancelEventArgs> RequestHideWindow;

        event Action HighlightTaskbar;

        event Action ActivateWindow;

        bool IsHealthcareEnvironment { get; }
    }
}
