namespace TalraLio.Client.API.Replication
{
    using System;

    internal static class JobRetryPolicy
    {
        public const int MaxRetryAttempts = 5;
        private const int JitterInSeconds = 30;

        public static TimeSpan GetDelay(int attemptCount)
        {
            var baseDelay = TimeSpan.FromMinutes(attemptCount); // up to max of 5 minutes (if using max retry attempts)
            var jitter = TimeSpan.FromSeconds(new Random().Next(-JitterInSeconds, JitterInSeconds));

            return baseDelay + jitter;
        }
    }
}
