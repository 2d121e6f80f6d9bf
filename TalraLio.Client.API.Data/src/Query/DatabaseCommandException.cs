/*
 * Raised when a command parameter has no entry in the property map, and when the command factory
 * gets a column list for a command type other than Update.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Client.API.Data.Query
{
    [Serializable]
    public class DatabaseCommandException : ApplicationException
    {
        public DatabaseCommandException()
        {
        }

        public DatabaseCommandException(string message)
            : base(message)
        {
        }

        public DatabaseCommandException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected DatabaseCommandException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
