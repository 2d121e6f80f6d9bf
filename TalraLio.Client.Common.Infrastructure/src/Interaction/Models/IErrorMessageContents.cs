namespace TalraLio.Client.Common.Infrastructure.Interaction.Models
{
    /// <summary>
    /// What an error message says and how severe it is.
    /// </summary>
    public interface IErrorMessageContents
    {
        string Caption { get; set; }

        string Content { get; set; }

        MessageType MessageType { get; set; }
    }
}
