namespace TalraLio.NetCommon
{
    /// <summary>
    /// None is 0, and the members after it count up from 1.
    /// </summary>
    public enum EscalateType
    {
        None = 0,

        SetDate,

        WithinPeriod,

        PromptedDate,

        // 024 priority fields: a due-by/escalating priority asks the user for its date;
        // EscalatesAtDateTime escalates at the date set.
        DueBy = PromptedDate,
        Escalate = PromptedDate,
        EscalatesAtDateTime = SetDate,
        // 017 recorder top bar: the due-by priority whose date and time the user picks.
        DueByTime = PromptedDate
    }
}
