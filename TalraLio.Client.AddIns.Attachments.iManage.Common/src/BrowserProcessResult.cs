/*
 * Lists the outcomes a browser process can report, each stored in one byte.
 */
namespace TalraLio.Client.AddIns.Attachments.iManage.Common
{
    public enum BrowserProcessResult : byte
    {
        Success,
        InvalidArguments,
        Cancelled,
        ErrorConnectingToServer,
        UnknownErrorOccurred
    }
}
