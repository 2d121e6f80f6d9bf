namespace TalraLio.Client.Common.Infrastructure.Interaction.Models
{
    /// <summary>
    /// The user's answer to an error notification.
    /// </summary>
    public enum ErrorNotificationResult
    {
        Close = 0,
        Retry,
        Discard
    }
}
