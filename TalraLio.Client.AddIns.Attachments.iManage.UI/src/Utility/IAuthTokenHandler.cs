/*
 * Holds the current AuthToken, which can be read and replaced.
 */
namespace TalraLio.Client.AddIns.Attachments.iManage.UI.Utility
{
    public interface IAuthTokenHandler
    {
        AuthToken AuthToken { get; set; }

    }
}
