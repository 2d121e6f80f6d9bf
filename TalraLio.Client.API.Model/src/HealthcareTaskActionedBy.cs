/*
 * Records a task's encounter id and on whose behalf it was created; the strings start empty rather
 * than null.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.API.Model
{
    [ExcludeFromCodeCoverage]
    public class HealthcareTaskActionedBy
    {
        public Guid TaskId { get; set; }
        public string EncounterId { get; set; } = string.Empty;
        public string CreatedOnBehalfOfName { get; set; } = string.Empty;
        public string CreatedOnBehalfOf { get; set; } = string.Empty;
    }
}
