/*
 * Root designer model of a form: it keeps ordered sections and title settings and publishes
 * OnCollectionChange through EventAggregator whenever either list loses an item.
 * InitialisePropertyEvents wires the fields present at that time to relay their get and set
 * property value calls into the form's own events. Added sections take the next order number;
 * removing one may first ask listeners about visibility-condition rules, which can veto it, and
 * then renumbers sections and fields. EventAggregator must be assigned before any removal, since
 * both the handlers and RemoveFormSection use it without a null check.
 */
using TalraLio.Client.Forms.DesignerEvents;
using TalraLio.Client.Forms.Interfaces;
using static TalraLio.NetCommon.Forms;
using Microsoft.Practices.Prism.PubSubEvents;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using TalraLio.Client.Forms.Constants;

namespace TalraLio.Client.Forms.ViewModels.DesignerViewModel
{
    public class FormDesignerViewModel : IFormDesignerViewModel
    {
        private int _sectionOrder;

        public ObservableCollection<SectionDesignerViewModel> SectionViewModels { get; } =
            new ObservableCollection<SectionDesignerViewModel>();

        public ObservableCollection<FormTitleSettingDesignerViewModel> TitleSettings { get; } =
            new ObservableCollection<FormTitleSettingDesignerViewModel>();

        public FormDesignerViewModel(Guid formId, Guid instanceId)
        {
            this.Id = formId;
            this.InstanceId = instanceId;

            // Hooked here so every removal, whether through RemoveFormSection or a direct Remove,
            // publishes the change.
            SectionViewModels.CollectionChanged += SectionViewModels_CollectionChanged;
            TitleSettings.CollectionChanged += FormTitleSettings_CollectionChanged;
        }


        public IEventAggregator EventAggregator { get; set; }

        public bool IsFieldExist(string fieldTag)
        {
            // False when there are no sections.
            return SectionViewModels.Any(section => section.IsFieldExist(fieldTag));
        }

        void SectionViewModels_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                EventAggregator.GetEvent<OnCollectionChange>().Publish(new CollectionChangedEvent());
            }
        }

        void FormTitleSettings_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                EventAggregator.GetEvent<OnCollectionChange>().Publish(new CollectionChangedEvent());
            }
        }

        /// <summary>
        /// Only fields already in sections are wired, and null entries are skipped; calling it
        /// again subscribes the same handlers a second time, so each relay then fires twice.
        /// </summary>
        public void InitialisePropertyEvents()
        {
            foreach (var section in SectionViewModels)
            {
                foreach (var currentField in section.FormFields)
                {
                    if (currentField != null)
                    {
                        currentField.SetPropertyValue += OnSetPropertyValue;
                        currentField.GetPropertyValue += OnGetPropertyValue;
                    }
                }
            }
        }

        private void OnSetPropertyValue(IFormField formField, string name, string value)
        {
            if (SetPropertyValue != null)
            {
                SetPropertyValue(formField, name, value);
            }
        }

        /// <summary>
        /// With no handler the field sees string.Empty, which GetInitialValue treats as no stored
        /// value and turns into default(T).
        /// </summary>
        private string OnGetPropertyValue(string name)
        {
            if (GetPropertyValue != null)
            {
                return GetPropertyValue(name);
            }

            return string.Empty;
        }

        public Guid Id { get; private set; }

        public Guid InstanceId { get; private set; }

        public event SetPropertyValueDelegate SetPropertyValue;

        public event GetPropertyValueDelegate GetPropertyValue;

        public string FormName { get; set; }

        public string ServiceProviderId { get; set; }

        public bool IsReadOnly { get; set; }

        public Guid? ExternalFormId { get; set; }

        public Guid? ExternalInstanceId { get; set; }

        public bool ClientMatterExists { get; set; }

        public void AddFormSection(SectionDesignerViewModel section)
        {
            // The order is the count before adding, so with two sections the new one gets 2, right
            // after the last.
            this._sectionOrder = SectionViewModels.Count;
            section.Order = this._sectionOrder;
            SectionViewModels.Add(section);
        }

        public bool RemoveFormSection(SectionDesignerViewModel section)
        {
            // Stays true unless a listener calls the callback with false during Publish; a
            // callback run after Publish returns no longer affects this call, and sections with no
            // supported control types skip the question.
            var canRemove = true;
            if (section.FormFields.Any(f => VisibilityCondition.SupportedVisibilityConditionControlTypes.Contains(f.Type)))
            {
                EventAggregator.GetEvent<VisibilityConditionAffectedEvent>().Publish(
                    //Ask permission to remove section if any controls have VC rule that may be affected.
                    new VisibilityConditionAffectedEventArgs(VisibilityConditionAffectedEventSource.SectionRemoval,
                        section.FormFields, changeAccepted => canRemove = changeAccepted));
            }

            if (canRemove)
            {
                section.PrepareForDeletion();

                // Removal raises CollectionChanged, which publishes OnCollectionChange, and
                // ReOrderSection then closes the gap in the section and field numbers.
                SectionViewModels.Remove(section);
                ReOrderSection();
                return true;
            }

            return false;
        }

        public void ReOrderSection()
        {
            // Sections are renumbered from 0 in list order, and field numbering restarts at 0
            // within each section. Nodes and items also get their CustomProfilingFieldName
            // overwritten with fixed names.
            int i = 0;
            foreach (var sectionViewModel in SectionViewModels)
            {
                int j = 0;
                foreach (var formField in sectionViewModel.FormFields)
                {
                    switch (formField.Type)
                    {
                        case ControlType.ExpanderNode:
                            formField.Order = j;
                            formField.CustomProfilingFieldName = "profiling_parentname";
                            j++;
                            break;
                        // An item takes the slot left between its node and the next field, so every
                        // item after one node shares an order. For example, node, item, item, text
                        // gives orders 0, 1, 1, 2.
                        case ControlType.ExpanderNodeItem:
                            formField.Order = j - 1;
                            formField.CustomProfilingFieldName = "profiling_childname";
                            break;
                        default:
                            formField.Order = j;
                            break;
                    }

                    // With the increment in the node case, a node moves j on by two and every
                    // other non-item by one; an item before any node in its section therefore gets
                    // -1.
                    if (formField.Type != ControlType.ExpanderNodeItem)
                    {
                        j++;
                    }
                }

                sectionViewModel.Order = i;
                i++;
            }
        }
    }
}
