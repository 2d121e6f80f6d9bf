/*
 * Code-behind for the attachments preferences view, which Prism orders among its region's views by
 * the hint "700".
 */
using Microsoft.Practices.Prism.Regions;

namespace TalraLio.Client.Module.Attachments.View
{
    [ViewSortHint("700")]
    public partial class AttachmentsPreferencesView : IAttachmentsPreferencesView
    {
        public AttachmentsPreferencesView()
        {
            InitializeComponent();
        }
    }
}
