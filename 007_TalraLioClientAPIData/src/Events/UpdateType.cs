namespace TalraLio.Client.API.Data.Events
{
    /// <summary>
    /// Names match the update classes they select.
    /// </summary>
    public enum UpdateType
    {
        EFTransactionalUpdate,
        TransactionalUpdate,
        Incremental
    }
}
