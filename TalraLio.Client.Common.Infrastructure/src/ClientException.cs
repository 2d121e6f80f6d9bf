/*
 * Exception that carries an ErrorCode alongside an optional message and inner exception. The
 * detail constructor forwards to the general one with no inner exception, and Log writes the
 * exception to a logger with its code.
 */
using TalraLio.Client.API;
using System;
using ErrorCode = TalraLio.Core.ErrorCode;

namespace TalraLio.Client.Common.Infrastructure
{
    public class ClientException : Exception
    {
        public ClientException(ErrorCode errorCode, string detail) : this(errorCode, null, detail)
        {
        }

        public ClientException(ErrorCode errorCode, Exception innerException = null, string message = null)
            : base(message, innerException)
        {
            ErrorCode = errorCode;
        }

        public ErrorCode ErrorCode { get; private set; }

        public void Log(ILoggerService loggerService)
        {
            loggerService.Error(this, $"An error occurred with error code: {ErrorCode}");
        }
    }
}
