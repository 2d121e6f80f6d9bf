using System;
using System.Windows.Input;

namespace TalraLio.Client.Module.StatusBar.ViewModel;

/// <summary>
/// Statuses used for display in both the ribbon and connection indicator control
/// </summary>
public enum ConnectionDisplayStatus { Disconnected, Connecting, Connected, Waiting}

/// <summary>
/// Members the status bar binds to; ChangePassword is settable, the rest are read-only to the view.
/// </summary>
public interface IStatusBarViewModel
{
    TimeSpan? TimeUntilReconnection { get; }
    ConnectionDisplayStatus ConnectionStatus { get; }
    string UserName { get; }
    string ApiHostName { get; }
    string ClientVersion { get; }
    string FullClientVersion { get; }
    bool ChangePassword { get; set; }
    bool UsingOpenId { get; }
    ICommand LogoutCommand { get; }
    ICommand NotifyCredentialsRejectedCommand { get; }
}
