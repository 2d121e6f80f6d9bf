/*
 * Dialog outcome; Cancelled is zero, so it is the enum's default value.
 */
namespace TalraLio.Client.AddIns.Attachments.iManage.Common
{
    public enum ImanageDialogResult : byte
    {
        Cancelled,
        FilesSelected
    }
}
