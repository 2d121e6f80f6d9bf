/*
 * Editable row for one device dictation in the prompt grid, wrapping an IPortableTask with import,
 * due-by and selection fields.
 */
using System;
using System.ComponentModel;
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Module.Devices.Model;

namespace TalraLio.Client.Module.Devices.ViewModel
{
    public interface IPortableTaskViewModel
    {
        string Title { get; set; }
        bool Import { get; set; }
        bool IsDueBy { get; set; }
        Guid SelectedWorkflow { get; set; }
        Guid SelectedPriority { get; set; }
        Guid SelectedWorktype { get; set; }
        IPortableTask PortableTask { get; }
        /// <summary>
        /// The event is declared here instead of inheriting INotifyPropertyChanged.
        /// </summary>
        event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// SetDueByDate sits alongside the RequiredBy property as a separate method.
        /// </summary>
        void SetDueByDate(DateTime? date);
        DateTime? RequiredBy { get; set; }
    }
}
