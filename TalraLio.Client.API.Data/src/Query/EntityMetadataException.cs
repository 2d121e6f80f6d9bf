/*
 * Raised when an entity's attributes cannot be turned into metadata: a missing table, column or
 * string-length attribute, an unsupported property type, no key column, an empty column list, or a
 * column subset holding only key columns.
 */
using System;

namespace TalraLio.Client.API.Data.Query
{
    using System.Runtime.Serialization;

    [Serializable]
    public class EntityMetadataException : ApplicationException
    {
        public EntityMetadataException()
        {
        }

        public EntityMetadataException(string message)
            : base(message)
        {
        }

        public EntityMetadataException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected EntityMetadataException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
