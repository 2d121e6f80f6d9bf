/*
 * Maps one email address to an optional work type and workflow; every id here is nullable.
 */
using System;

namespace TalraLio.Client.API.Model
{
    public class EmailInboxMapping
    {
        public int? Id { get; set; }
        public string EmailAddress { get; set; }
        public Guid? WorkTypeGuid { get; set; }
        public Guid? WorkflowGuid { get; set; }
    }
}
