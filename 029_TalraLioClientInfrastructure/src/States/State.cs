namespace TalraLio.Client.Infrastructure.States
{
    /// <summary>
    /// None is first and so is the default value.
    /// </summary>
    public enum State
    {
        None,
        Stopped,
        Recording,
        Playing,
        Rewinding,
        FastForwarding
    }
}
