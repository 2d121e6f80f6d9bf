/*
 * Wrapper around one Guid, used as UpdatedBy in the response models.
 */
using System;

namespace TalraLio.Rest.Client.Files.Models
{
    public class ReferenceIdentifier
    {
        public Guid Id { get; set; }
    }
}
