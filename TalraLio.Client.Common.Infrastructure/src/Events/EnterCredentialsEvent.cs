using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    /// <summary>
    /// Arguments for EnterCredentialsEvent; PasswordExpired stays false unless the publisher sets
    /// it.
    /// </summary>
    public class EnterCredentialsEventArgs
    {
        //set to null if no username has already been entered
        public string UserName { get; set; }
        public bool PasswordExpired { get; set; }
    }

    /// <summary>
    /// Raised when a the enter credentials prompt will be prompted. 
    /// </summary>
    public class EnterCredentialsEvent : PubSubEvent<EnterCredentialsEventArgs>
    {
    }
}
