/*
 * Contract for the designer's form view model. It holds the form and instance Guids, the name, the
 * service provider, a read-only flag and optional external ids, plus its section and title-setting
 * collections. It also offers section add, remove and reorder operations. Property values pass
 * through the GetPropertyValue and SetPropertyValue events, alongside InitialisePropertyEvents.
 */
using System;
using System.Collections.ObjectModel;

using TalraLio.Client.Forms.ViewModels.DesignerViewModel;

using Microsoft.Practices.Prism.PubSubEvents;


namespace TalraLio.Client.Forms.Interfaces
{
    public interface IFormDesignerViewModel
    {
        ObservableCollection<SectionDesignerViewModel> SectionViewModels { get; }

        Guid Id { get; }

        Guid InstanceId { get; }

        string FormName { get; set; }

        string ServiceProviderId { get; set; }

        bool IsReadOnly { get; set; }

        Guid? ExternalFormId { get; set; }

        Guid? ExternalInstanceId { get; set; }

        event SetPropertyValueDelegate SetPropertyValue;

        event GetPropertyValueDelegate GetPropertyValue;

        void AddFormSection(SectionDesignerViewModel section);
        /// <summary>
        /// Returns a bool, unlike AddFormSection, so callers can tell whether the removal took
        /// place.
        /// </summary>
        bool RemoveFormSection(SectionDesignerViewModel section);

        void InitialisePropertyEvents();

        void ReOrderSection();

        IEventAggregator EventAggregator { get; set; }

        bool IsFieldExist(string fieldTag);

        ObservableCollection<FormTitleSettingDesignerViewModel> TitleSettings { get; }
    }
}
