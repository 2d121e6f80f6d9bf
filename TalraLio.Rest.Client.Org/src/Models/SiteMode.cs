namespace TalraLio.Rest.Client.Org.Models
{
    /// <summary>How the site is hosted; the first three values match TalraLio.Services.Common.Model.SiteMode, which the client casts to.</summary>
    public enum SiteMode
    {
        Standard = 0,
        SingleHosted = 1,
        MultiHosted = 2,
        OnPremise = 3
    }
}
