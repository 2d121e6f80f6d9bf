/*
 * Names the local user-setting key holding the default link add-in id.
 */
namespace TalraLio.Client.Module.Attachments.Constants
{
    public static class UserSettingKeys
    {
        public static string DefaultLinkAttachmentAddIn = "DefaultLinkAttachmentAddIn";
    }
}
