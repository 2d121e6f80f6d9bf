/*
 * Split failure reasons; Unspecified is 0, the default when no reason is set.
 */
namespace TalraLio.Services.Common.Model
{
    public enum SplitError
    {
        Unspecified = 0,
        AlreadyProcessed = 1
    }
}
