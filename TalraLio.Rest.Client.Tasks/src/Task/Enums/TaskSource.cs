/*
 * Values are numbered by position from None at zero, so inserting a member renumbers every later
 * source.
 */
namespace TalraLio.Rest.Client.Tasks.Models.Task.Enums
{
    /// <summary>Where a task was created.</summary>
    public enum TaskSource
    {
        None,
        Pc,
        Web,
        Android,
        Ios,
        Email,
        RingCentral,
        MicrosoftTeams,
        IProgress
    }
}
