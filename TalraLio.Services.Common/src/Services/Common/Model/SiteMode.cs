namespace TalraLio.Services.Common.Model
{
    /// <summary>
    /// Explicit values keep the stored and sent numbers stable if members are reordered.
    /// </summary>
    public enum SiteMode
    {
        Standard = 0,
        SingleHosted = 1,
        MultiHosted = 2,

        // Named by 052 (the broker address is reported only for these); 3 stays free for the
        // Org API's OnPremise, which 018 casts to this enum.
        Thin = 4,
        Hybrid = 5
    }
}
