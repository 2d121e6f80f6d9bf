using System;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// The continuation factory.  
    /// This is used to ensure the separation of the different methods to generate and apply continutations
    /// whilst ensuring that it is testable at a low level (by essentially mocking out the construction of the object).
    /// </summary>
    public class ContinuationFactory : IContinuationFactory
    {
        /// <summary>
        /// Creates the specified action.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="startBlocked">if set to <c>true</c> [start blocked].</param>
        /// <returns>The <see cref="IContinuation" />.</returns>
        public IContinuation Create(Action action, bool startBlocked = false)
        {
            // Passes startBlocked straight to the constructor. A null action throws
            // ArgumentNullException here.
            return new Continuation(action, startBlocked);
        }
    }
}
