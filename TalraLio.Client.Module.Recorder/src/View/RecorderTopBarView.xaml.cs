/*
 * Hosts a top-bar control that uses the given view model as its data context and keeps that view
 * model's current task in step with the region context. The constructor wires the data context,
 * subscribes to region context changes and then registers the view with the recorder context
 * manager. LayoutMode is stored in a dependency property rather than a field.
 */
namespace TalraLio.Client.Module.Recorder.View
{
    #region Using Directives

    using System.Windows;
    using System.Windows.Controls;
    using TalraLio.Client.Common.Infrastructure;
    using TalraLio.Client.Common.Infrastructure.Interfaces;
    using TalraLio.Client.Models;
    using TalraLio.Client.Module.Recorder.Interfaces;
    using Microsoft.Practices.Prism;
    using Microsoft.Practices.Prism.Regions;    

    #endregion

    [ViewSortHint("100")]
    public partial class RecorderTopBarView : UserControl, IRecorderTopBarView, IRecorderLayoutView
    {
        #region Static Fields

        public static readonly DependencyProperty LayoutModeProperty =
            DependencyProperty.Register("LayoutMode", typeof(RecorderContext), typeof(RecorderTopBarView), new PropertyMetadata(default(RecorderContext)));

        #endregion

        #region Constructors and Destructors

        public RecorderTopBarView(IRecorderTopBarViewModel vm, IRecorderContextManager recorderContextManager)
        {
            this.InitializeComponent();
            this.DataContext = vm;

            // The handler runs only when the context changes, so a context value set before
            // construction is not copied until it next changes.
            RegionContext.GetObservableContext(this).PropertyChanged += (s, e) => this.SetCurrentTask(vm);

            recorderContextManager.Register(this);
        }

        #endregion

        // Track the current task.
        private void SetCurrentTask(IRecorderTopBarViewModel vm)
        {
            // The `as` cast turns any value that is not an ITaskViewModel, or a cleared context,
            // into a null CurrentTask.
            vm.CurrentTask = RegionContext.GetObservableContext(this).Value as ITaskViewModel;
        }        

        #region IRecorderLayoutView Members

        public RecorderContext LayoutMode
        {
            get
            {
                return (RecorderContext)this.GetValue(LayoutModeProperty);
            }
            set
            {
                this.SetValue(LayoutModeProperty, value);
            }
        }

        #endregion
    }
}
