/*
 * Named, versioned set of deadline states; each DeadlineState can refer back to its rule set, and
 * Order and Version are plain integers.
 */
using System.Collections.Generic;

namespace TalraLio.Client.API.Model.Deadline
{
    public class DeadlineRuleSet
    {
        public int Id { get; set; }

        public string UniqueName { get; set; }

        public int Version { get; set; }

        public int Order { get; set; }

        public string Text { get; set; }

        public ICollection<DeadlineState> States { get; set; }
    }
}
