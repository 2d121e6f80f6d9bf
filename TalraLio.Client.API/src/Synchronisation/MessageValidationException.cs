/*
 * Exception type for a message that fails validation, with optional message text.
 */
using System;

namespace TalraLio.Client.API.Synchronisation
{
    internal class MessageValidationException : Exception
    {
        public MessageValidationException()
        {
        }

        public MessageValidationException(string message)
            : base(message)
        {
        }
    }
}
