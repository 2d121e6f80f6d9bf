/*
 * Code-behind for a split view that uses an ISplitViewModel as its DataContext and passes that
 * view model's members through to the view's interfaces. The constructor also listens to the Prism
 * region context, so a change there updates the view model's CurrentTask. ShouldShowPanelForTask,
 * ViewId, CloseCommand, Caption, CaptionImage and AutoHidden all read straight from the view
 * model.
 */
using TalraLio.Client.Infrastructure.Interfaces;
using TalraLio.Client.Models;
using TalraLio.Client.Module.Recorder.ViewModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using System.Windows.Input;

namespace TalraLio.Client.Module.Recorder.View
{
    [ExcludeFromCodeCoverage]
    public partial class SplitView : ISplitView, IAutoHidePanelAware
    {
        private ISplitViewModel ViewModel { get; set; }

        public SplitView(ISplitViewModel viewModel)
        {
            this.InitializeComponent();
            this.DataContext = this.ViewModel = viewModel;

            // Any property change on the observable region context, not only a change of Value,
            // triggers SetCurrentTask.
            Microsoft.Practices.Prism.Regions.RegionContext.GetObservableContext(this).PropertyChanged += SetCurrentTask;
        }

        private void SetCurrentTask(object sender, PropertyChangedEventArgs e)
        {
            // A context value that is not an ITaskViewModel becomes null here and clears
            // CurrentTask.
            ViewModel.CurrentTask = Microsoft.Practices.Prism.Regions.RegionContext.GetObservableContext(this).Value as ITaskViewModel;
        }

        public bool ShouldShowPanelForTask(ITaskViewModel task)
        {
            return this.ViewModel.ShouldShowPanelForTask(task);
        }

        public string ViewId
        {
            get { return this.ViewModel.ViewId; }
        }
        public ICommand CloseCommand
        {
            get { return this.ViewModel.CloseCommand; }
        }

        public string Caption
        {
            get { return this.ViewModel.Caption; }
        }

        public string CaptionImage
        {
            get { return this.ViewModel.CaptionImage; }
        }

        public bool AutoHidden
        {
            get { return this.ViewModel.AutoHidden; }
        }
    }
}
