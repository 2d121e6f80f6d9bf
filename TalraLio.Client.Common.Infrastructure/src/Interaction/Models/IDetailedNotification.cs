using Microsoft.Practices.Prism.Interactivity.InteractionRequest;

namespace TalraLio.Client.Common.Infrastructure.Interaction.Models
{
    /// <summary>
    /// A notification or confirmation with a caption and a message type.
    /// </summary>
    public interface IDetailedNotification : INotification
    {
        string Caption { get; set; }

        MessageType MessageType { get; set; }
    }
}
