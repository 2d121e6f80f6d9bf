using System;
using System.Collections.ObjectModel;

namespace TalraLio.Client.Forms.Interfaces
{
    /// <summary>
    /// Fields placed together inside a form section (implemented by FormContainerViewModel).
    /// </summary>
    public interface IFormContainerViewModel
    {
        Guid Id { get; set; }
        Guid SectionId { get; set; }
        int Type { get; set; }
        ObservableCollection<IFormField> Controls { get; set; }
    }
}
