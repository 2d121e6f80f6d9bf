/*
 * Defines two exception types for form handling. Both carry a message and an optional inner
 * exception. FormParseException can also carry an ErrorCode value, but only its ErrorCode
 * constructor sets it.
 */
using System;
using TalraLio.Core;

namespace TalraLio.Client.Forms.Exceptions
{
    public class FormParseException : Exception
    {
        /// <summary>
        /// This keeps its default value unless the ErrorCode constructor was used, and it cannot
        /// change after construction.
        /// </summary>
        public ErrorCode ErrorCode { get; private set; }

        public FormParseException(string message) : base(message)
        {
        }

        public FormParseException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public FormParseException(ErrorCode errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

    }

    public class FormsException : Exception
    {
        public FormsException(string message) : base(message)
        {
            
        }

        public FormsException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }

}
