/*
 * Recorder areas; Detail is an alias of Details with the same value.
 */
namespace TalraLio.Client.Module.Recorder.Events
{
    public enum Area
    {
        Details,
        Detail = Details,
    }
}
