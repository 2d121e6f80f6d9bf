using TalraLio.Client.AddIns.Attachments.iManage.Common;

namespace TalraLio.Client.AddIns.Attachments.iManage.UI
{
    /// <summary>
    /// Exit codes of the iManage UI process when it ends outside the normal dialog flow. The add-in
    /// reads the exit code as a <see cref="BrowserProcessResult"/>: Fail reads as an unknown error, and
    /// RenderProcessStillRunning, outside that range, as an unspecified error.
    /// </summary>
    internal enum UiReturnValue
    {
        Fail = BrowserProcessResult.UnknownErrorOccurred,
        RenderProcessStillRunning = Fail + 1
    }

    /// <summary>
    /// Name of the trace source the iManage UI process writes to.
    /// </summary>
    internal static class AppName
    {
        public const string TalraLio = "TalraLio";
    }
}
