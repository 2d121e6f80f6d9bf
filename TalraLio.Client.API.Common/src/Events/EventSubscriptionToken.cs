/*
 * Token that identifies one subscription by a fresh Guid and, when disposed, asks the subscribable
 * it was created with to remove it.
 */
using TalraLio.Client.API.Common.Events.Models;
using System;

namespace TalraLio.Client.API.Common.Events;

internal class EventSubscriptionToken : IDisposable
{
    private readonly ISubscribable _subscribable;

    private bool _disposed;

    public Guid Id { get; private set; }

    public EventSubscriptionToken(ISubscribable subscribable)
    {
        Id = Guid.NewGuid();
        _subscribable = subscribable;
    }

    public void Dispose()
    {
        // A second Dispose throws rather than unsubscribing twice.
        if (_disposed)
        {
            throw new ObjectDisposedException("EventSubscriptionToken");
        }

        _subscribable.Unsubscribe(this);
        _disposed = true;
    }
}
