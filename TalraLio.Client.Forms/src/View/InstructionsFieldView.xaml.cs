namespace TalraLio.Client.Forms.View
{
	using System.Diagnostics.CodeAnalysis;

	/// <summary>
	/// Interaction logic for InstructionsFieldView.xaml
	/// </summary>
	[ExcludeFromCodeCoverage]
	public partial class InstructionsFieldView
	{
		/// <summary>
		/// Only loads the markup holding the instructions text box.
		/// </summary>
		public InstructionsFieldView()
		{
			this.InitializeComponent();
		}
	}
}
