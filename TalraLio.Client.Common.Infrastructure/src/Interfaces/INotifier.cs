/*
 * Lets callers raise a Prism INotification through one shared abstraction.
 */
namespace TalraLio.Client.Common.Infrastructure.Interfaces
{
    using Microsoft.Practices.Prism.Interactivity.InteractionRequest;

    public interface INotifier
    {
        void RaiseNotification(INotification notification);
    }
}
