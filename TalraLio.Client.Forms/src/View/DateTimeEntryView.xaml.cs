namespace TalraLio.Client.Forms.View
{
	using System.Diagnostics.CodeAnalysis;

	/// <summary>
	/// Interaction logic for DateTimeEntryView.xaml
	/// </summary>
	[ExcludeFromCodeCoverage]
	public partial class DateTimeEntryView
	{
		/// <summary>
		/// Only loads the markup; the calendar toggle has no handler here.
		/// </summary>
		public DateTimeEntryView()
		{
			this.InitializeComponent();
		}
	}
}
