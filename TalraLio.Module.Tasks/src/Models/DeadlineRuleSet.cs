namespace TalraLio.Module.Tasks.Models
{
    /// <summary>
    /// Represents a deadline settings that can be stored in a Settings collection.
    /// </summary>
    internal class DeadlineRuleSet
    {
        /// <summary>
        /// Plain data holder that is filled from the stored settings.
        /// </summary>
        public int Id { get; set; }
        public string UniqueName { get; set; }
        public int Version { get; set; }
        public int Order { get; set; }
        public string Text { get; set; }
        /// <summary>
        /// The task states this rule set applies to.
        /// </summary>
        public DeadlineState[] States { get; set; }
    }
}
