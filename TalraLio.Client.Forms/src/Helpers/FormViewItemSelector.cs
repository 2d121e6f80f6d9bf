/*
 * WPF template selector that picks the data template for a form item. Section view models get the
 * section template, and form fields are mapped by their control type to one of the template
 * properties. Searchable fields get the client search template only in the designer or when they
 * have a source; otherwise they get the text box template. Any template property left unassigned
 * comes back as null.
 */
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.ViewModels;
using TalraLio.Client.Forms.ViewModels.DesignerViewModel;
using static TalraLio.NetCommon.Forms;
using System.Windows;
using System.Windows.Controls;

namespace TalraLio.Client.Forms.Helpers
{
    public class FormViewItemSelector : DataTemplateSelector
    {
        public DataTemplate CheckBoxBoxTemplate { get; set; }
        public DataTemplate ComboBoxTemplate { get; set; }
        public DataTemplate FreeTextComboBoxTemplate { get; set; }
        public DataTemplate LargeTextBoxTemplate { get; set; }
        public DataTemplate NumericTextBoxTemplate { get; set; }
        public DataTemplate RadioButtonTemplate { get; set; }
        public DataTemplate MultiCheckBoxTemplate { get; set; }
        public DataTemplate TextBoxTemplate { get; set; }
        public DataTemplate ClientSearchTemplate { get; set; }
        public DataTemplate DateSelectorTemplate { get; set; }
        public DataTemplate DateOnlySelectorTemplate { get; set; }
        public DataTemplate ReadonlySelectorTemplate { get; set; }
        public DataTemplate SectionViewTemplate { get; set; }
        public DataTemplate PrioritiesDataTemplate { get; set; }
        public DataTemplate EffortTemplate { get; set; }
        public DataTemplate InstructionTemplate { get; set; }
        public DataTemplate ExternalIdTemplate { get; set; }
        public DataTemplate AttachmentPageCountTemplate { get; set; }
        public DataTemplate RequestedDeadlineTemplate { get; set; }
        public DataTemplate DeadlineFieldsTemplate { get; set; }
        public DataTemplate SectionHeaderTemplate { get; set; }
        public DataTemplate CustomControlTemplate { get; set; }

        public ResourceDictionary StylesDictionary { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Returns null when the item is null or the container is not a FrameworkElement.
            if (container is FrameworkElement && item != null)
            {
                DataTemplate selectedTemplate = null;

                // Checked first, so an item that is both a section and a field keeps the section
                // template when its control type matches no case below; otherwise the field's case
                // overrides it.
                if (item is ISectionViewModel)
                {
                    selectedTemplate = SectionViewTemplate;
                }

                if (item is IFormField)
                {
                    var field = (IFormField)item;

                    // For an item that is only a field, a control type with no case leaves the
                    // result null.
                    switch (field.Type)
                    {
                        case ControlType.CheckBoxField:
                            selectedTemplate = CheckBoxBoxTemplate;
                            break;
                        case ControlType.DropDownListField:
                            selectedTemplate = ComboBoxTemplate;
                            break;
                        case ControlType.ComplexTextBoxField:
                            selectedTemplate = LargeTextBoxTemplate;
                            break;
                        case ControlType.MultipleSelectListField:
                            selectedTemplate = MultiCheckBoxTemplate;
                            break;
                        case ControlType.RadioButtonListField:
                            selectedTemplate = RadioButtonTemplate;
                            break;
                        case ControlType.TextBoxField:
							// A text box whose profiling field name is exactly profiling_datetime,
							// compared case-sensitively, gets the date-only template instead; the
							// early return skips the text box assignment.
							if (field.CustomProfilingFieldName == "profiling_datetime")
							{
								return DateOnlySelectorTemplate;
							}
							selectedTemplate = TextBoxTemplate;
							break;
                        case ControlType.DecimalTextBoxField:
                            selectedTemplate = NumericTextBoxTemplate;
                            break;
                        case ControlType.SearchableField:
                        case ControlType.SearchProfilingField:                            
                            // The designer's search profiling view model always gets the client
                            // search template, whether or not it has a source; the break leaves
                            // the switch early.
                            if (item as SearchProfilingFieldDesignerViewModel != null)
                            {
                                selectedTemplate = ClientSearchTemplate;
                                break;
                            }

                            var searchField = item as SearchableFieldViewModel;
                            // A runtime searchable field gets the search template only when it has
                            // a SourceId; without one, or when the item is neither view model, it
                            // is shown as a plain text box.
                            if (searchField != null && searchField.SourceId.HasValue)
                            {
                                selectedTemplate = ClientSearchTemplate;
                            }
                            else
                            {
                                selectedTemplate = TextBoxTemplate;
                            }
                            break;
                        case ControlType.DateSelectorField:
                            // Uses the full date template, unlike the date-only template chosen
                            // for profiling_datetime text boxes.
                            selectedTemplate = DateSelectorTemplate;
                            break;
                        case ControlType.ReadonlySelectorField:
                            selectedTemplate = ReadonlySelectorTemplate;
                            break;
                        case ControlType.PrioritiesDataField:
                            selectedTemplate = PrioritiesDataTemplate;
                            break;
                        case ControlType.FreeTextComboBoxField:
                            selectedTemplate = FreeTextComboBoxTemplate;
                            break;
                        case ControlType.EffortField:
                            selectedTemplate = EffortTemplate;
                            break;
                        case ControlType.RequestedDeadlineField:
                            selectedTemplate = RequestedDeadlineTemplate;
                            break;
                        case ControlType.DeadlineFieldsControl:
                            selectedTemplate = DeadlineFieldsTemplate;
                            break;
                        case ControlType.InstructionTextBoxField:
                            selectedTemplate = InstructionTemplate;
                            break;
                        case ControlType.SectionHeader:
                            selectedTemplate = SectionHeaderTemplate;
                            break;
                        case ControlType.ExternalIdField:
                            selectedTemplate = ExternalIdTemplate;
                            break;
                        case ControlType.AttachmentPageCountField:
                            selectedTemplate = AttachmentPageCountTemplate;
                            break;
                        case ControlType.CustomControl:
                            selectedTemplate = CustomControlTemplate;
                            break;
                    }
                }

                // Null when no case matched and the item is not a section.
                return selectedTemplate;
            }
            return null;
        }
    }
}
