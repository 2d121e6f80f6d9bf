namespace TalraLio.Client.Common.Infrastructure.Events
{
    /// <summary>
    /// What happened to the add-ins an AddInEvent carries.
    /// </summary>
    public enum AddInEventType
    {
        Load,
        Added
    }
}
