namespace TalraLio.Client.Common.Infrastructure.Events
{
    /// <summary>
    /// Used to notify the application that a TalraLio task has been closed.
    /// </summary>
    public class TaskClosedEventArgs
    {
    }
}
