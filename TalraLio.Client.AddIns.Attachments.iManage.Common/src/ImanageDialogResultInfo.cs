/*
 * Serializable record of a dialog's outcome: the result, the selected files, the names of files
 * too large to download and an error message.
 */
using System;

namespace TalraLio.Client.AddIns.Attachments.iManage.Common
{
    [Serializable]
    public sealed class ImanageDialogResultInfo : ImanageSerializable
    {
        public ImanageDialogResult Result { get; set; }
        public ImanageFileInfo[] SelectedFiles { get; set; }
        public string[] TooLargeToBeDownloadedFiles { get; set; }
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Starts as a cancelled result with empty arrays and an empty message, so a fresh instance
        /// has no null members.
        /// </summary>
        public ImanageDialogResultInfo()
        {
            Result = ImanageDialogResult.Cancelled;
            SelectedFiles = new ImanageFileInfo[0];
            TooLargeToBeDownloadedFiles = new string[0];
            ErrorMessage = string.Empty;
        }
    }
}
