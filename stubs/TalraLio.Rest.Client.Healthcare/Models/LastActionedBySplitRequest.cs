// Stand-in for TalraLio.Rest.Client.Healthcare (the maker's healthcare REST client, not served by any registry):
// the body the client API maps from its HealthcareTaskActionedBy.
using System;

namespace TalraLio.Rest.Client.Healthcare.Models
{
    public class LastActionedBySplitRequest
    {
        public Guid TaskId { get; set; }
        public string EncounterId { get; set; }
        public string CreatedOnBehalfOfName { get; set; }
        public string CreatedOnBehalfOf { get; set; }
    }
}
