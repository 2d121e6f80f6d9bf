/*
 * Keeps a string TextValue, a DateTime DateValue and the DevExpress masked editor in step. Edits
 * in the editor flow into TextValue. A new DateValue is formatted as a short date and passed
 * through the TextValue setter, which parses it and then updates both the editor and DateValue.
 */
namespace TalraLio.Client.Forms.View
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Windows;
	using System.Windows.Controls;
	using DevExpress.Xpf.Editors;

	[ExcludeFromCodeCoverage]
	public partial class DateProfilingControl
	{
		public static readonly DependencyProperty TextValueProperty =
			DependencyProperty.Register(
					"TextValue",
					typeof(string),
					typeof(DateProfilingControl),
					new FrameworkPropertyMetadata(null, TextValueCallback) { BindsTwoWayByDefault = true });

		/// <summary>
		/// The UtcNow default is read once, when the static field is initialized, and is shared by
		/// every instance.
		/// </summary>
		public static readonly DependencyProperty DateValueProperty =
			DependencyProperty.Register(
					"DateValue",
					typeof(DateTime),
					typeof(DateProfilingControl),
					new PropertyMetadata(DateTime.UtcNow, DateValueCallback));

		public DateProfilingControl()
		{
			this.InitializeComponent();

			this.MaskedTextEdit.MaskType = MaskType.DateTimeAdvancingCaret;
		}

		public DateTime DateValue
		{
			get => (DateTime)this.GetValue(DateValueProperty);
			set => this.SetValue(DateValueProperty, value);
		}

		public string TextValue
		{
			get => (string)this.GetValue(TextValueProperty);
			set
			{
				this.SetValue(TextValueProperty, value);

				// Text that parses keeps the date mask, empty text clears the editor, and any
				// other text drops the mask so it is shown as typed.
				if (DateTime.TryParse(value, out var parsed))
				{
					this.MaskedTextEdit.MaskType = MaskType.DateTimeAdvancingCaret;
					this.MaskedTextEdit.EditValue = parsed;
					this.DateValue = parsed;
				}
				else if (string.IsNullOrEmpty(value))
				{
					this.MaskedTextEdit.MaskType = MaskType.DateTimeAdvancingCaret;
					this.MaskedTextEdit.EditValue = null;
				}
				else
				{
					this.MaskedTextEdit.MaskType = MaskType.None;
					this.MaskedTextEdit.EditValue = value;
				}
			}
		}

		public int ControlIndex { get; set; }

		private void MaskedTextEdit_OnEditValueChanged(object sender, EditValueChangedEventArgs e)
		{
			if (e.NewValue is DateTime value)
			{
				this.TextValue = value.ToShortDateString();
			}
			else
			{
				this.TextValue = e.NewValue?.ToString();
			}
		}

		/// <summary>
		/// Bindings call SetValue directly and skip the CLR setter, so this callback sends the new
		/// value through that setter to update the editor.
		/// </summary>
		private static void TextValueCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((DateProfilingControl)d).TextValue = e.NewValue as string;
		}

		private static void DateValueCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var newDateString = ((DateTime)e.NewValue).ToShortDateString();
			((DateProfilingControl)d).TextValue = newDateString;
		}
	}
}
