namespace TalraLio.Client.Common.Infrastructure.Forms
{
    /// <summary>
    /// Which form style dictionary the application merges.
    /// </summary>
    public enum FormResourceMode
    {
        Now,
        Profiling,
        NowDesigner
    }
}
