namespace TalraLio.Rest.Client.Tasks.Models.WorkType
{
    /// <summary>Where a work type is offered; values match TalraLio.NetCommon.WorkTypeUsage, which the client casts to.</summary>
    public enum WorkTypeUsage
    {
        None = 0,
        Voice = 1,
        Now = 2
    }
}
