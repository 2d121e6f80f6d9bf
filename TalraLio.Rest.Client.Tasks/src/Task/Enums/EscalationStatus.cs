namespace TalraLio.Rest.Client.Tasks.Models.Task.Enums
{
    /// <summary>How far the escalation of a task's priority has got.</summary>
    public enum EscalationStatus
    {
        None,
        Pending,
        Escalated
    }
}
