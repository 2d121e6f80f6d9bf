/*
 * One timestamped message from the notes JSON array.
 */
using System;

namespace Talralio.Client.Module.Healthcare.Models
{
    public class AmbientCortiNote
    {
        /// <summary>
        /// Passed through ToLocalTime when rendered.
        /// </summary>
        public DateTime Time {get; set;}
        public string Message {get; set;}
    }
}
