using System;
using System.Collections.ObjectModel;

namespace TalraLio.Client.Forms.Interfaces
{
    /// <summary>
    /// Designer side of a container of fields inside a section (implemented by FormContainerDesignerViewModel).
    /// </summary>
    public interface IFormContainerDesignerViewModel
    {
        Guid Id { get; set; }
        Guid SectionId { get; set; }
        int Type { get; set; }
        ObservableCollection<IFormField> Controls { get; set; }
    }
}
