/*
 * Form view model: its sections, a read-only Id and InstanceId, error and version-incompatibility
 * state, the value events used by fields, and an InitialisePropertyEvents method.
 */
using System;
using System.Collections.ObjectModel;

namespace TalraLio.Client.Forms.Interfaces
{
    public interface IFormViewModel
    {
        ObservableCollection<ISectionViewModel> SectionViewModels { get; set; }
        Guid Id { get; }
        Guid InstanceId { get; }
        bool IsError { get; set; }
        bool IsVersionInCompatibleError { get; set; }
        string ErrorMessage { get; set; }
        event SetValueDelegate SetPropertyValue;
        event GetValueDelegate GetPropertyValue;
        void InitialisePropertyEvents();
    }
}
