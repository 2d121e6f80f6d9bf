using System;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.Common.Infrastructure.Exceptions
{
    /// <summary>
    /// Exception used for handling a formatting exception.
    /// </summary>
    [Serializable]
    [ExcludeFromCodeCoverage] //ignore Simple exception usage!
    public class UIFormatException : Exception
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="Exception"/> class.
        /// </summary>
        public UIFormatException()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Exception"/> class with a
        /// specified message that describes the current exception.
        /// </summary>
        /// <param name="message">A string that describes the current exception.</param>
        public UIFormatException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Exception"/> class with a
        /// reference to the inner exception that is the cause of the current exception.
        /// </summary>
        /// <param name="message">A string that describes the current exception.</param>
        /// <param name="inner">The exception that is the cause of the current exception,
        /// or a null reference (Visual Basic: Nothing) if no inner exception is specified.</param>
        public UIFormatException(string message, Exception inner)
            : base(message, inner)
        {
        }
        #endregion
    }
}
