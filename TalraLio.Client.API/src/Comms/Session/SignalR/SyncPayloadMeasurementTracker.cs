/*
 * Record and Complete are paired by payload reference through a ConditionalWeakTable. The table
 * does not keep a payload alive, so a payload that is never completed leaves no entry behind once
 * it is collected.
 */
using System;
using System.Runtime.CompilerServices;
using TalraLio.Client.API.Logging;

namespace TalraLio.Client.API.Comms.Session.SignalR
{
    /// <summary>
    /// Measures sync payloads: Record notes a received payload's size and task count, Complete logs
    /// them with the time the payload took to apply.
    /// </summary>
    internal class SyncPayloadMeasurementTracker : ISyncPayloadMeasurementTracker
    {
        private sealed class Measurement
        {
            public long PayloadBytes;
            public int TaskCount;
        }

        private readonly ConditionalWeakTable<object, Measurement> _measurements = new ConditionalWeakTable<object, Measurement>();
        private readonly ILogger _logger;

        public SyncPayloadMeasurementTracker(ILogger logger)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public void Record(object payload, long payloadBytes, int taskCount)
        {
            // ConditionalWeakTable rejects null keys, so a null payload is ignored.
            if (payload == null)
            {
                return;
            }

            // Add throws on an existing key; removing first lets a second Record for the same
            // payload replace its measurement.
            _measurements.Remove(payload);
            _measurements.Add(payload, new Measurement { PayloadBytes = payloadBytes, TaskCount = taskCount });
        }

        public void Complete(object payload, TimeSpan duration)
        {
            if (payload == null)
            {
                return;
            }

            if (_measurements.TryGetValue(payload, out var measurement))
            {
                // Removed so a repeat Complete for the same payload logs the short form.
                _measurements.Remove(payload);
                _logger.Debug("Sync payload {PayloadType} of {PayloadBytes} bytes with {TaskCount} tasks applied in {Duration}",
                    payload.GetType().Name, measurement.PayloadBytes, measurement.TaskCount, duration);
            }
            else
            {
                // Reached for a payload never recorded or already completed.
                _logger.Debug("Sync payload {PayloadType} applied in {Duration}", payload.GetType().Name, duration);
            }
        }
    }
}
