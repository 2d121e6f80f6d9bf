namespace TalraLio.Client.API.Data.Events
{
    /// <summary>
    /// Names match the update classes they select.
    /// </summary>
    public enum UpdateType
    {
        EFTransactionalUpdate,
        TransactionalUpdate,
        // 041 BundleScheduler: a sync push applied to the cache, which commits as a TransactionalUpdate
        // (007 SyncUnitOfWorkProvider).
        Incremental = TransactionalUpdate
    }
}
