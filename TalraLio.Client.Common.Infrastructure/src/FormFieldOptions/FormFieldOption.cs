using System;
using Microsoft.Practices.Prism.Mvvm;

namespace TalraLio.Client.Common.Infrastructure.FormFieldOptions
{
	/// <summary>
	/// Selectable choice for a form field. DisplayName, IsSelected and OtherOptionValue notify the
	/// UI whenever they are set.
	/// </summary>
	public class FormFieldOption : BindableBase
	{
		/// <summary>
		/// Stores the caption for the form field option.
		/// </summary>
		private string _displayName;

		/// <summary>
		/// Stores whether or not the field should display an accompanying 
		/// TextBox for allowing free text entry.
		/// </summary>
		private bool _isOtherOptionEnabled;

		/// <summary>
		/// Stores whether or not the option has been selected.
		/// </summary>
		private bool _isSelected;

		/// <summary>
		/// Stores the accompanying text for the form field option if the user
		/// has chosen a field that has the "AllowFreeTextEntry" property set to 
		/// true.
		/// </summary>
		private string _otherOptionValue = string.Empty;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public FormFieldOption()
		{
		}

		/// <summary>
		/// Gets or sets the display name for the form field option.
		/// </summary>
		public string DisplayName
		{
			get => _displayName;
			set
			{
				_displayName = value;
				OnPropertyChanged(() => DisplayName);
			}
		}

		/// <summary>
		/// Gets or sets whether or not the field should display an 
		/// accompanying TextBox for allowing free text entry.
		/// </summary>
		public bool IsOtherOptionEnabled
		{
			get => _isOtherOptionEnabled;
			set
			{
				_isOtherOptionEnabled = value;
				OnPropertyChanged(() => IsOtherOptionEnabled);
			}
		}

		/// <summary>
		/// Gets or sets whether or not the option has been selected.
		/// </summary>
		public bool IsSelected
		{
			get => _isSelected;
			set
			{
				_isSelected = value;
				OnPropertyChanged(() => IsSelected);

				// Raised after PropertyChanged on every assignment. This includes programmatic
				// ones and ones that leave the value unchanged.
				ValueChanged?.Invoke(this, new EventArgs());
			}
		}

		/// <summary>
		/// Occurs when the value is changed via a user action.
		/// </summary>
		public event EventHandler ValueChanged;

		/// <summary>
		/// Gets or sets the accompanying text for the form field option if the
		/// user has chosen a field that has the "AllowFreeTextEntry" property 
		/// set to true.
		/// </summary>
		public string OtherOptionValue
		{
			get => _otherOptionValue;
			set
			{
				_otherOptionValue = value;
				OnPropertyChanged(() => OtherOptionValue);
			}
		}

		/// <summary>
		/// Gets or sets the value of the form field option.
		/// </summary>
		public string Value { get; set; }

		/// <summary>
		/// Gets or sets the sort order for the form field option.
		/// </summary>
		public int SortOrder { get; set; }

		/// <summary>
		/// Gets or sets the Id.
		/// </summary>
		public Guid Id { get; set; }

		#region Overrides

		/// <summary>
		/// Options are equal when their DisplayName matches. Value, Id and SortOrder are ignored,
		/// so two options sharing a caption count as duplicates.
		/// </summary>
		public override bool Equals(object obj)
		{
			var equalThing = obj as FormFieldOption;

			if (!ReferenceEquals(equalThing, null))
			{
				return DisplayName == equalThing.DisplayName;
			}

			return false;
		}

		/// <summary>
		/// The hash follows DisplayName, so renaming an option held in a hash set or used as a
		/// dictionary key leaves it unfindable.
		/// </summary>
		public override int GetHashCode()
		{
			return DisplayName == null ? base.GetHashCode() : DisplayName.GetHashCode();
		}

		#endregion
	}
}
