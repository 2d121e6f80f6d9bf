/*
 * Site kinds; Standard is 0, so an unset value means Standard.
 */
namespace TalraLio.Services.Common.Model
{
    public enum SiteType
    {
        Standard = 0,
        Healthcare = 1
    }
}
