/*
 * Plain data holder for the caption, body text and message type of an error message.
 */
namespace TalraLio.Client.Common.Infrastructure.Interaction.Models
{
    public class ErrorMessageContents : IErrorMessageContents
    {
        public string Caption { get; set; }

        public string Content { get; set; }

        public MessageType MessageType { get; set; }
    }
}
