/*
 * Picks a random wait before each reconnection attempt. The wait is a whole number of seconds
 * between a lower and an upper bound. The bounds start at 10 seconds and 5 minutes, and the
 * session's client settings can replace them. The constructor checks the settings and fixes the
 * bounds once, so every later GetReconnectionInterval call draws from the same range.
 */
namespace TalraLio.Client.API.Comms.Session
{
    using System;
    using TalraLio.Client.API.Extensions;
    using TalraLio.Client.API.Logging;
    using TalraLio.Client.API.Properties;
    using Client.API.Services.Models;
    using Newtonsoft.Json;

    internal class RandomizedReconnectionManager : IReconnectionManager
    {
        public static readonly TimeSpan DefaultMinInterval = TimeSpan.FromSeconds(10);
        public static readonly TimeSpan DefaultMaxInterval = TimeSpan.FromMinutes(5);
        private readonly Random _randomizer;
        private readonly TimeSpan _maxInterval;
        private readonly TimeSpan _minInterval;

        /// <summary>
        /// Seeds Random from a fresh GUID's hash, so managers created at the same moment are
        /// unlikely to share a sequence.
        /// </summary>
        public RandomizedReconnectionManager(ISession session)
            : this(new(Guid.NewGuid().GetHashCode()), session)
        {
        }

        public RandomizedReconnectionManager(Random random, ISession session)
        {
            _randomizer = random;
            var logger = session.Logger;

            _minInterval = DefaultMinInterval;
            _maxInterval = DefaultMaxInterval;
            ClientSettings clientSettings = session.GetClientSettings();
            if (clientSettings == null)
            {
                logger.Warn("Client setting null or whitespace. Using default reconnection bounds.");
            }
            else
            {
                try
                {
                    // A configured minimum below 10 seconds is ignored. For example, 5 seconds
                    // logs a warning and keeps 10 seconds.
                    if (clientSettings.MinReconnectInterval >= DefaultMinInterval)
                    {
                        _minInterval = clientSettings.MinReconnectInterval;
                    }
                    else
                    {
                        logger.Warn($"Reconnect interval minimum {clientSettings.MinReconnectInterval} less than default {DefaultMinInterval}. Proceeding with default minimum.");
                    }
                    // Compared against the chosen minimum; a maximum that is not above it falls
                    // back to the 5 minute default, or to the minimum when that is larger.
                    if (clientSettings.MaxReconnectInterval > _minInterval)
                    {
                        _maxInterval = clientSettings.MaxReconnectInterval;
                    }
                    else
                    {
                        // For example, a minimum of 600 seconds with a maximum of 400 gives a
                        // maximum of 600, so every interval is exactly 600 seconds.
                        _maxInterval = _minInterval > DefaultMaxInterval ? _minInterval : DefaultMaxInterval;
                        logger.Warn($"Reconnect interval maximum lower than minimum. Proceeding with maximum {_maxInterval}");
                    }
                }
                catch (JsonException ex)
                {
                    logger.Warn(ex, "Failed to deserialize Client setting. Using default reconnection interval bounds.");
                }
            }
        }

        /// <summary>
        /// Get a random time from the minimum to maximum interval
        /// </summary>
        /// <returns></returns>
        public TimeSpan GetReconnectionInterval()
        {
            // Random.Next excludes its upper argument, hence the +1 that makes the maximum
            // reachable. With the defaults this is Next(10, 301), which gives 10 to 300 seconds.
            // Convert.ToInt32 rounds fractional seconds to the nearest whole number.
            return TimeSpan.FromSeconds(_randomizer.Next(
                Convert.ToInt32(_minInterval.TotalSeconds), Convert.ToInt32(_maxInterval.TotalSeconds) + 1));
        }
    }
}
