using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    /// <summary>
    /// Holds information relating to the <see cref="TaskProtectionToggleEvent"/>
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class TaskProtectionToggleEventArgs
    {       
        /// <summary>
        /// Indicate if the toggle event was fired by adding or removing a lock
        /// </summary>
        public bool IsSecuring { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="isSecuring">If the lock and security button has been pressed to add all locks at once</param>
        public TaskProtectionToggleEventArgs(bool isSecuring)
        {         
            // True when locks are being added, false when they are removed. The setter is public,
            // so any subscriber can alter this value on the instance the event delivers.
            IsSecuring = isSecuring;
        }
    }

    /// <summary>
    /// Generated when protection is toggled in the client toolbar
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class TaskProtectionToggleEvent : PubSubEvent<TaskProtectionToggleEventArgs>
    {
    }
}
