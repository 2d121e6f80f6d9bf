/*
 * Three-way outcome of a client compatibility check: Passed, Failed, or Unable.
 */
namespace TalraLio.Client.API.Services.Models
{
    public enum CompatibilityCheckResult
    {
        Passed,
        Failed,
        Unable
    }
}
