/*
 * Chooses the WPF data template for each settings item by its control type. SelectTemplate reads
 * the Type of a SettingsViewModelHelper and returns the matching template property. The fourteen
 * template properties are plain settable slots, filled by whoever creates the selector. A null
 * return leaves WPF to its own template lookup, whether it comes from a container that is not a
 * FrameworkElement, a null item or an unassigned slot.
 */
using TalraLio.Client.Forms.Model;
using static TalraLio.NetCommon.Forms;
using System;
using System.Windows;
using System.Windows.Controls;

namespace TalraLio.Client.Forms.Helpers
{
	public class DesignerTemplateSettings : DataTemplateSelector
	{
		/// <summary>
		/// Each slot defaults to null, so a control type whose slot is never assigned gets no
		/// template from this selector.
		/// </summary>
		public DataTemplate TextboxGroupTemplate { get; set; }
		public DataTemplate FreeTextboxGroupTemplate { get; set; }
		public DataTemplate CheckBoxGroupTemplate { get; set; }
		public DataTemplate RadioButtonGroupTemplate { get; set; }
		public DataTemplate MultiCheckBoxGroupTemplate { get; set; }
		public DataTemplate DropDownListGroupTemplate { get; set; }
		public DataTemplate NumericTextboxGroupTemplate { get; set; }
		public DataTemplate DateTimeGroupTemplate { get; set; }
		public DataTemplate ClientMatterGroupTemplate { get; set; }
		public DataTemplate InstructionGroupTemplate { get; set; }
		public DataTemplate ExternalIdGroupTemplate { get; set; }
		public DataTemplate AttachmentPageCountGroupTemplate { get; set; }
		public DataTemplate CustomControlGroupTemplate { get; set; }
		public DataTemplate FieldSettingMainTemplate { get; set; }

		/// <summary>
		/// The switch casts item directly, so any non-null item that is not a
		/// SettingsViewModelHelper throws InvalidCastException. FieldSettingMainTemplate is used
		/// only when the control type has no case in the switch.
		/// </summary>
		public override DataTemplate SelectTemplate(
			object item, DependencyObject container)
		{

			if (container is FrameworkElement && item != null)
			{
				DataTemplate template = null;

				// This default survives only when the switch has no case for the type. A matched
				// case replaces it even with null, so a TextBox item with TextboxGroupTemplate
				// unset yields null rather than the main template.
				if (item is SettingsViewModelHelper)
				{
					template = FieldSettingMainTemplate;
				}

				switch (((SettingsViewModelHelper)item).Type)
				{
					case ControlType.TextBox:
						template = TextboxGroupTemplate;
						break;
					case ControlType.FreeTextBox:
						template = FreeTextboxGroupTemplate;
						break;
					case ControlType.NumericTextBox:
						template = NumericTextboxGroupTemplate;
						break;
					case ControlType.CheckBox:
						template = CheckBoxGroupTemplate;
						break;
					case ControlType.RadioButton:
						template = RadioButtonGroupTemplate;
						break;
					case ControlType.MultiChecklist:
						template = MultiCheckBoxGroupTemplate;
						break;					
					case ControlType.DropDownList:
						template = DropDownListGroupTemplate;
						break;
					case ControlType.DateTime:
						template = DateTimeGroupTemplate;
						break;
					// CategoryList items use the client-matter template, and FieldMapper likewise
					// ties CategoryList to its client-matter profile tag.
					case ControlType.CategoryList:
						template = ClientMatterGroupTemplate;
						break;					
					case ControlType.Instruction:
						template = InstructionGroupTemplate;
						break;
					case ControlType.ExternalId:
						template = ExternalIdGroupTemplate;
						break;
					case ControlType.AttachmentPages:
						template = AttachmentPageCountGroupTemplate;
						break;
					case ControlType.CustomControl:
						template = CustomControlGroupTemplate;
						break;
				}

				// A null result lets WPF fall back to its default template lookup.
				if (template != null)
					return template;
			}

			return null;
		}
	}
}
