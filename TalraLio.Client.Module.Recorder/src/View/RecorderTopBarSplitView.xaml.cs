namespace TalraLio.Client.Module.Recorder.View
{
    #region Using Directives

    using System.Diagnostics.CodeAnalysis;
    using TalraLio.Client.Module.Recorder.ViewModel;
    using Microsoft.Practices.Prism.Regions;
    using global::DevExpress.Xpf.Ribbon;

    #endregion

    [ExcludeFromCodeCoverage]
    [ViewSortHint("050")]
    public partial class RecorderTopBarSplitView : RibbonControl
    {
        /// <summary>
        /// Sort hint 050 (hints compare as text) places this split toolbar ahead of the main top bar, which has hint 100,
        /// when both share a region.
        /// </summary>
        public RecorderTopBarSplitView(IRecorderTopBarSplitViewModel viewModel)
        {
            this.InitializeComponent();

            // The view model arrives by injection, so the container chooses the implementation of
            // the interface.
            this.DataContext = viewModel;
        }
    }
}
