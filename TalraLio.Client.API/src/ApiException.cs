using TalraLio.Core;
using System;

namespace TalraLio.Client.API
{
    /// <summary>
    /// Exception thrown by the API.
    /// </summary>
    public class ApiException : Exception
    {
        /// <summary>
        /// Gets or sets the error code.
        /// </summary>
        /// <value>
        /// The server status code.
        /// </value>
        public ErrorCode ErrorCode { get; private set; }

        /// <summary>
        /// Constructors that take no code default to ErrorCode.ApiException, so every instance
        /// carries a code that handlers can switch on.
        /// </summary>
        public ApiException() : this(ErrorCode.ApiException)
        { }

        public ApiException(ErrorCode errorCode) : this(errorCode, string.Empty)
        { }

        public ApiException(string message) : this(ErrorCode.ApiException, message)
        { }

        public ApiException(ErrorCode errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        public ApiException(ErrorCode errorCode, string message, Exception innerException)
            : base(message, innerException)
        {
            ErrorCode = errorCode;
        }

        public ApiException(string message, Exception innerException)
            : base(message, innerException)
        {
            ErrorCode = ErrorCode.ApiException;
        }

        /// <summary>
        /// Creates and returns a string representation of the current exception.
        /// </summary>
        /// <returns>
        /// A string representation of the current exception.
        /// </returns>
        public override string ToString()
        {
            // The code's name and its numeric value are written on their own line before the base
            // text, so the code still shows in logs that only record ToString.
            string retString = string.Format("API Exception. {0} ({1}){2}", ErrorCode.ToString(), (int)ErrorCode, Environment.NewLine);
            retString = retString + base.ToString();

            return retString;
        }
    }
}
