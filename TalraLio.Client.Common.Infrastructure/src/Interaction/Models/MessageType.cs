namespace TalraLio.Client.Common.Infrastructure.Interaction.Models
{
    /// <summary>
    /// The kind of a message shown to the user (picks its icon and how it is raised).
    /// </summary>
    public enum MessageType
    {
        Information = 0,
        Warning,
        Error,
        Question,
        Confirmation,
        Success,
        Alert,
        Fatal,

        // Other names callers use for the same kinds.
        Informational = Information,
        Ok = Information,
        Confirm = Confirmation
    }
}
