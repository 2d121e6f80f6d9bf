/*
 * Makes IContinuation objects around an action, optionally created already blocked.
 */
using System;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// Makes continuations.
    /// </summary>
    public interface IContinuationFactory
    {
        IContinuation Create(Action action, bool startBlocked = false);
    }
}
