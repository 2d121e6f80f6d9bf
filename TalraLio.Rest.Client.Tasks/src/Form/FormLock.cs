/*
 * Records a lock on a form: an optional holder Guid and name, an optional database Guid, an
 * integer lock type and an optional time.
 */
using System;

namespace TalraLio.Rest.Client.Tasks.Models.Form
{
    public class FormLock
    {
        public Guid Id { get; set; }
        public Guid? UserId { get; set; }
        public string UserName { get; set; }
        public Guid? DatabaseId { get; set; }
        public int LockType { get; set; }
        public DateTime? LockDateTime { get; set; }
    }
}
