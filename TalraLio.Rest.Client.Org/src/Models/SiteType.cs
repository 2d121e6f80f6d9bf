/*
 * Tells a standard site from a healthcare one, by fixed values.
 */
namespace TalraLio.Rest.Client.Org.Models
{
    public enum SiteType
    {
        Standard = 0,
        Healthcare = 1
    }
}
