/*
 * Tracker keyed by payload object: Record takes its byte size and task count, Complete takes its
 * duration.
 */
using System;
using TalraLio.Api.Sync.Contracts.Sync;

namespace TalraLio.Client.API.Comms.Session.SignalR
{
    public interface ISyncPayloadMeasurementTracker
    {
        void Record(object payload, long payloadBytes, int taskCount);
        void Complete(object payload, TimeSpan duration);
    }
}
