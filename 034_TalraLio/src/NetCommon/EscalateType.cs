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

        PromptedDate
    }
}
