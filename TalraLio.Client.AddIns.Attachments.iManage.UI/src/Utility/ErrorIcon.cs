/*
 * Names the two kinds of error icon: generic and offline.
 */
namespace TalraLio.Client.AddIns.Attachments.iManage.UI.Utility
{
    public enum ErrorIcon
    {
        Generic,
        Offline
    }
}
