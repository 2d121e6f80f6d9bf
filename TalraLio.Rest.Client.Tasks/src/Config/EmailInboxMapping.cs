/*
 * Links an email address to an optional work type Guid and workflow Guid; the integer id is
 * optional too.
 */
using System;

namespace TalraLio.Rest.Client.Tasks.Models.Config
{
    public class EmailInboxMapping
    {
        public int? Id { get; set; }

        public string EmailAddress { get; set; }

        public Guid? WorkTypeGuid { get; set; }

        public Guid? WorkflowGuid { get; set; }
    }
}
