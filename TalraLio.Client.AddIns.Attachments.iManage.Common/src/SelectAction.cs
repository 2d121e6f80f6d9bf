/*
 * Names the three actions that can be chosen for a selection.
 */
namespace TalraLio.Client.AddIns.Attachments.iManage.Common
{
    public enum SelectAction
    {
        Download,
        Link,
        NrlLink
    }
}
