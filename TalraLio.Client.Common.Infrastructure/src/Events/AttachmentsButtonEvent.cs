using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    /// <summary>
    /// Event for notifying other components about the status of the Attachments Button
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AttachmentsButtonEnabledEvent : PubSubEvent<AttachmentsButtonEnabledEventArgs>
    {
    }

    /// <summary>
    /// Arguments for <see cref="AttachmentsButtonEnabledEvent"/>
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AttachmentsButtonEnabledEventArgs
    {
        /// <summary>
        /// Indicates if the TaskIsNotNull
        /// </summary>
        public bool TaskIsNotNull { get; set; }  
    }
}
