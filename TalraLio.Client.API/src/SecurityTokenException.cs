using TalraLio.Core;
using System;

namespace TalraLio.Client.API
{
    /// <summary>
    /// Thrown when an error involving security tokens occurs.
    /// </summary>
    class SecurityTokenException : Exception
    {
        /// <summary>
        /// Gets the error.
        /// </summary>
        /// <value>
        /// The error.
        /// </value>
        public ErrorCode Error { get; private set; }

        /// <summary>
        /// No message is passed to the base, so Message is the framework default. This type does
        /// not derive from ApiException, so handlers catching ApiException do not catch it.
        /// </summary>
        public SecurityTokenException(ErrorCode errorCode)
        {
            Error = errorCode;
        }
    }
}
