namespace TalraLio.Client.Module.Attachments.View
{
    /// <summary>
    /// The attachments preferences page (AttachmentsPreferencesView) as AttachmentsModule registers
    /// it in the container; its DataContext is the IAttachmentsPreferencesViewModel.
    /// </summary>
    public interface IAttachmentsPreferencesView
    {
    }
}
