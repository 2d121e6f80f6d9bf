/*
 * Declares the field contracts a form is built from: the base IFormField, runtime, designer and
 * option-typed multiple-choice variants, a priority/deadline field, and the updater,
 * updater-provider and validator interfaces that act on fields. Fields form a tree through
 * ParentId, ParentField and ChildFields, and UpdateChildFields is the assignable callback a field
 * exposes for its children. Values move between a field and its host through the SetPropertyValue
 * and GetPropertyValue events. Change state is exposed through IsDirty and HasPendingChange, next
 * to an AcceptPendingChanges method.
 */
using System;
using System.Collections.Generic;
using TalraLio.Client.Forms.ViewModels;
using TalraLio.Client.Common.Infrastructure.Forms;
using TalraLio.Client.Common.UI.DatePicker.Interfaces;
using static TalraLio.NetCommon.Forms;

namespace TalraLio.Client.Forms.Interfaces
{
    /// <summary>
    /// The sending field is passed first, so a single handler can serve many fields and still tell
    /// them apart; the name and value are plain strings.
    /// </summary>
    public delegate void SetPropertyValueDelegate(IFormField form, string name, string value);
    /// <summary>
    /// Identifies the field by Guid rather than by reference, and also carries a parentValue string
    /// and a flag saying whether to store the value as recently used.
    /// </summary>
    public delegate void SetValueDelegate(string name, string value, Guid id, string parentValue,bool storeRecentlyUsed);

    public interface IFormField
    {
        int ControlIndex { get; set; }
        bool IsFocused { get; set; }

        string AutomationId { get; set; }
        bool IsEnabled { get; set; }
        bool Visible { get; set; }
        string FieldName { get; set; }
        /// <summary>
        /// Two refresh overloads: one takes a user id, the other a parent value string, which fits
        /// the parent/child links declared below.
        /// </summary>
        void Update(Guid userId);
        void Update(string parentValue);
        bool IsRequired { get; set; }
        string CustomProfilingFieldName { get; set; }
        bool IsFirstControl { get; set; }
        string CustomProfilingFieldValue { get; }
        string DefaultValue { get; set; }

        Guid Id { get; set; }
        int Order { get; set; }
        ControlType Type { get; set; }
        /// <summary>
        /// Read-only, so callers can use the field's data source but not replace it through this
        /// interface.
        /// </summary>
        IDataProvider DataProvider { get;  }
        bool IsDirty { get; }
        bool HasPendingChange { get; }
        void AcceptPendingChanges();
        void LoadFieldData();
        void Clear();

        void Revalidate();

        string Error { get; set; }
        string Validate(string propertyName);

        bool SaveRecentValue { get; set; }
        /// <summary>
        /// The field raises these to write and read values kept by its host.
        /// </summary>
        event SetPropertyValueDelegate SetPropertyValue;
        event GetPropertyValueDelegate GetPropertyValue;
        string GetKeyForFilter();
        /// <summary>
        /// An assignable property rather than a method, so the owner decides what refreshing the
        /// children does; it takes one bool argument.
        /// </summary>
        Action<bool> UpdateChildFields { get; set; }
        Guid? ParentId { get; set; }
        IFormField ParentField { get; set; }
        List<IFormField> ChildFields { get; set; }
        Guid? SourceId { get; set; }
        /// <summary>
        /// forceUpdate defaults to false, so a plain call lets the implementation decide whether a
        /// default is needed.
        /// </summary>
        void SetDefaultIfNecessary(bool forceUpdate = false);
        bool IsReadOnly { get; set; }
        bool IsMatterFieldEnabled { get; set; }
        bool IsFreeText { get; set; }
        bool IsAllowOtherOptionEnabled { get; set; }
        string InstructionText { get; set; }
        bool IsInstructionTextEnabled { get; set; }
        bool IsAutoHeightEnabled { get; set; }
        Guid? FilterControlId { get; set; }
        /// <summary>
        /// Extra control settings held as string key/value pairs.
        /// </summary>
        IDictionary<string, string> ControlProperties { get; set; }
    }

    /// <summary>
    /// Runtime choice field. Its options are exposed as an ICollectionView rather than the raw
    /// list; the typed Items live on IMultipleChoiceFormField&lt;T&gt;.
    /// </summary>
    public interface IMultipleChoiceFormField : IFormField
    {
        System.ComponentModel.ICollectionView ItemsCollectionView { get; }
        string CurrentValue { get; set; }
        bool EditEnabled { get; set; }
        bool AllowMultipleSelection { get; set; }
        void SetItemByOptionId(Guid id);
        bool IsTextTrimmed { get; }
        bool IsSorted { get; set; }
        void SetFocus();
    }

    /// <summary>
    /// Designer-side variant: it derives only from IFormField, and its items are fixed to the base
    /// FormFieldOption type.
    /// </summary>
    public interface IMultipleChoiceDesignerFormField : IFormField
    {
        void SetFocus();

        System.Collections.ObjectModel.ObservableCollection<Common.Infrastructure.FormFieldOptions.FormFieldOption> Items { get; set; }
        Common.Infrastructure.FormFieldOptions.FormFieldOption SelectedItem { get; set; }
        string CurrentValue { get; set; }
        bool EditEnabled { get; set; }
        bool AllowMultipleSelection { get; set; }
        void SetItemByOptionId(Guid id);
        /// <summary>
        /// Assignable callbacks for a change of selection and a change of the option list; the
        /// second receives the whole field.
        /// </summary>
        System.Action<Common.Infrastructure.FormFieldOptions.FormFieldOption> SelectedItemUpdated { get; set; }
        System.Action<IMultipleChoiceDesignerFormField> FieldOptionsUpdated { get; set; }
    }

    /// <summary>
    /// T fixes the option type, so Items, SelectedItem and the callbacks are strongly typed.
    /// Listing IFormField again adds nothing, because IMultipleChoiceFormField already derives from
    /// it.
    /// </summary>
    public interface IMultipleChoiceFormField<T> : IMultipleChoiceFormField, IFormField
        where T : Common.Infrastructure.FormFieldOptions.FormFieldOption
    {
        System.Collections.ObjectModel.ObservableCollection<T> Items { get; set; }
        T SelectedItem { get; set; }
        System.Action<T> SelectedItemUpdated { get; set; }
        System.Action<IMultipleChoiceFormField<T>> FieldOptionsUpdated { get; set; }
    }

    public interface IFormFieldUpdaterProvider
    {
        /// <summary>
        /// Returns the updater that matches a given field.
        /// </summary>
        IFormFieldValueUpdater GetFormFieldUpdater(IFormField formField);
    }

    public interface IFormFieldValueUpdater
    {
        /// <summary>
        /// Applies values from a dictionary of custom attribute strings to the given field.
        /// </summary>
        void ApplyValue(IFormField formfield, IDictionary<string, string> customAttributes);
    }

    public interface IMultipleChoiceFormFieldValueUpdater : IFormFieldValueUpdater
    {
        bool IsBlankForm { get; set; }
    }

    public interface IFormFieldValidator
    {
        /// <summary>
        /// Gives one bool for the whole list; the context exposes a settable RequiredFieldMissing
        /// flag and the selected workflow state.
        /// </summary>
        bool ValidateFormFields(List<IFormField> formFields, Validation.IValidationContext validationContext);
    }

    /// <summary>
    /// Field that pairs a priority with an optional deadline.
    /// </summary>
    public interface IPriorityDeadlineField : IFormField
    {
        bool IsDeadline { get; set; }
        bool EnableDeadlineSelection { get; set; }
        /// <summary>
        /// Gets a value that determines if the selected priority matches the selected deadline.
        /// </summary>
        bool DeadlineMatched { get; }

        void AllowDeadlineRemoval(bool allow);
        void SetDeadline(DateTime deadline);

        DateTime? CurrentDeadline { get; }

        Action<DateTime?> DeadlineUpdated { get; set; }

        /// <summary>
        /// The deadline is nullable, so a priority can be selected without a date.
        /// </summary>
        void SelectDeadline(Guid priorityId, DateTime? deadline);

        void RemoveDeadline();
    }
}
