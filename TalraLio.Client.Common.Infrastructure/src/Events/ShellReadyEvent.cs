using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    /// <summary>
    /// Arguments for <see cref="ShellReadyEvent"/>
    /// </summary>
    public class ShellReadyEventArgs
    {
    }
    
    /// <summary>
    /// Event indicating the Shell has been loaded and is ready for use
    /// </summary>
    public class ShellReadyEvent :PubSubEvent<ShellReadyEventArgs>
    {
    }
}
