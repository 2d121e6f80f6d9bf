/*
 * Loads the view's XAML layout and adds no behavior of its own.
 */
namespace TalraLio.Client.Forms.View
{
	using System.Diagnostics.CodeAnalysis;

	// Interaction logic for DateProfilingView.xaml
	[ExcludeFromCodeCoverage]
	public partial class DateProfilingView
	{
		public DateProfilingView()
		{
			this.InitializeComponent();
		}
	}
}
