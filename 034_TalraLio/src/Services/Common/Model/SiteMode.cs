namespace TalraLio.Services.Common.Model
{
    /// <summary>
    /// Explicit values keep the stored and sent numbers stable if members are reordered.
    /// </summary>
    public enum SiteMode
    {
        Standard = 0,
        SingleHosted = 1,
        MultiHosted = 2
    }
}
