/*
 * Wraps an action so the wrapper runs it at most once; after the first call the captured action is
 * cleared and later calls do nothing.
 */
using System;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    public static class ActionExtension
    {
        public static Action AsSingleUse(this Action action)
        {
            return () =>
            {
                action?.Invoke();
                // Cleared only after Invoke returns, so if the action throws, the next call runs
                // it again.
                action = null;
            };
        }
    }

}
