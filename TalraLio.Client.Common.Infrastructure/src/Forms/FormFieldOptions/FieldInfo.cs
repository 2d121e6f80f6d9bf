/*
 * Immutable pair of a Guid id and a display name; a null name throws ArgumentNullException, while
 * an empty one is accepted.
 */
using System;

namespace TalraLio.Client.Common.Infrastructure.Forms.FormFieldOptions
{
    public class FieldInfo
    {
        public FieldInfo(Guid id, string displayName)
        {
            DisplayName = displayName ?? throw new ArgumentNullException(nameof(displayName));
            Id = id;
        }

        public Guid Id { get; }

        public string DisplayName { get; }
    }
}
