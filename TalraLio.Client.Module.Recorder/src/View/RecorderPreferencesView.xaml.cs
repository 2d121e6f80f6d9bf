/*
 * Code-behind that only loads its XAML. Its ViewSortHint of 300 orders it in the preferences
 * region where RecorderModule registers it.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.Prism.Regions;

namespace TalraLio.Client.Module.Recorder.View
{
    /// <summary>
    /// Interaction logic for RecorderPreferencesView.xaml
    /// </summary>
    [ViewSortHint("300")]
    [ExcludeFromCodeCoverage]
    public partial class RecorderPreferencesView
    {
        public RecorderPreferencesView()
        {
            InitializeComponent();
        }
    }
}
