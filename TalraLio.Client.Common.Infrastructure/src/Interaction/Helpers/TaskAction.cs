namespace TalraLio.Client.Common.Infrastructure.Interaction.Helpers
{
    /// <summary>
    /// The action on a task that failed; ErrorDispatcher picks its message from it.
    /// </summary>
    public enum TaskAction
    {
        Act = 0,
        Create,
        Open,
        Lock,
        Unlock,
        Update,
        Delete,
        Retry,
        Recall,
        Recover,
        Import,
        Export,
        Preview,
        Split,
        EnableSplit,
        CancelSplit,
        CancelOutboxPublish,
        Initialise,

        // Other names callers use for the same actions.
        FileImport = Import,
        FileSplit = Split,
        CancelSplitTask = CancelSplit
    }
}
