using System;
using System.Collections.ObjectModel;
using TalraLio.Client.Forms.ViewModels.DesignerViewModel;

namespace TalraLio.Client.Forms.Interfaces
{
    /// <summary>
    /// One page of the form designer and its sections (implemented by FormPageDesignerViewModel).
    /// </summary>
    public interface IFormPageDesignerViewModel
    {
        Guid Id { get; set; }
        Guid InstanceId { get; set; }
        string Name { get; set; }
        int Order { get; set; }
        ObservableCollection<SectionDesignerViewModel> PageSections { get; set; }
    }
}
