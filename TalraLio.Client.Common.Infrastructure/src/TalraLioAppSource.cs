namespace TalraLio.Client.Common.Infrastructure
{
    /// <summary>
    /// Which TalraLio application the client was launched as.
    /// </summary>
    public enum TalraLioAppSource
    {
        Hub = 0,
        Now = 1
    }
}
