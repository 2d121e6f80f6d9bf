namespace TalraLio.Core
{
    /// <summary>
    /// Values are implicit from 0, so member order matters.
    /// </summary>
    public enum TokenAction
    {
        Issued,
        ActAs,

        // Names the service factories (063) and the client API (018) pass.
        None,
        DoNothing = None,
        Reissue,
        SessionOpen,
        Exclusive
    }
}
