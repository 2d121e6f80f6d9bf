namespace TalraLio.Rest.Client.Tasks.Models.Task
{
    /// <summary>
    /// Class containing boolean parameters for auto assign behaviour in workflows,
    ///  transition elements(currently just Escalate) update worktype or Priority of Task,
    ///  if this property is false, the transition element cannot utilise these parameters.
    /// </summary>
    public class AutoAssignedProperties
    {
        /// <summary>
        /// Defines if a transition element is allowed to update Task Titles
        /// </summary>
        public bool Title { get; set; }

        /// <summary>
        /// Defines if a transition element is allowed to update Worktype of a Task
        /// </summary>
        public bool Workflow { get; set; }

        /// <summary>
        /// Defines if a transition element is allowed to update EffortEstimate of a Task
        /// </summary>
        public bool EffortEstimate { get; set; }
    }
}
