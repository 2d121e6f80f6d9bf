/*
 * One option of a form control, tied to it by FormControlId, with a string id, a value and an
 * integer order.
 */
using System;

namespace TalraLio.Rest.Client.Tasks.Models.Form
{
    public class FormControlOption
    {
        public string Id { get; set; }
        public Guid FormControlId { get; set; }
        public string Value { get; set; }
        public int Order { get; set; }
    }
}
