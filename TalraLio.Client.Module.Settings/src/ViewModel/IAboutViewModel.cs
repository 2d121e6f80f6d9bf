/*
 * Contract for an about view model: read-only display strings for binding, plus one command,
 * OpenUriCommand.
 */
using System.Windows.Input;

namespace TalraLio.Client.Module.Settings.ViewModel
{
    internal interface IAboutViewModel
    {
        string ApplicationName { get; }
        string ClientVersion { get; }
        string CurrentYear { get; }
        string ApiHostName { get; }
        ICommand OpenUriCommand { get; }
    }
}
