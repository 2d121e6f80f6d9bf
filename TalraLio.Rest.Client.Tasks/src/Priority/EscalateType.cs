namespace TalraLio.Rest.Client.Tasks.Models.Priority
{
    /// <summary>The escalation action of a priority; values match TalraLio.NetCommon.EscalateType.</summary>
    public enum EscalateType
    {
        None = 0,
        SetDate,
        WithinPeriod,
        PromptedDate
    }
}
