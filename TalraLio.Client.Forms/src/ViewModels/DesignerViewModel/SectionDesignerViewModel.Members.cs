using TalraLio.Client.Forms.Helpers;

namespace TalraLio.Client.Forms.ViewModels.DesignerViewModel
{
    public partial class SectionDesignerViewModel
    {
        /// <summary>
        /// Kind of the section (Default or EditTask), as on the runtime SectionViewModel.
        /// </summary>
        public SectionType Type { get; set; }
    }
}
