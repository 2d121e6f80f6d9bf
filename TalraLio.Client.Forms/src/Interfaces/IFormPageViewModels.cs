using System;
using System.Collections.ObjectModel;

namespace TalraLio.Client.Forms.Interfaces
{
    /// <summary>
    /// One page of a form and its sections (implemented by FormPageViewModels).
    /// </summary>
    public interface IFormPageViewModels
    {
        Guid Id { get; set; }
        Guid InstanceId { get; set; }
        string Name { get; set; }
        int Order { get; set; }
        ObservableCollection<ISectionViewModel> PageSections { get; set; }
    }
}
