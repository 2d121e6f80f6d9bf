/*
 * Code-behind for a control bound to an IBatchViewModel. It passes a folder id to the view model,
 * mirrors the list's selection into SelectedTasks, and, once loaded in a window, lets the view
 * model close that window. The close hookup is undone when the window closes.
 */
using TalraLio.Client.Module.TaskList.ViewModel;
using Microsoft.Practices.Prism.Interactivity.InteractionRequest;
using System;
using System.Windows;
using System.Windows.Controls;

namespace TalraLio.Client.Module.TaskList.View
{
    public partial class BatchView : UserControl, IBatchView, IInteractionRequestAware
    {
        public BatchView(IBatchViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;

            Loaded += OnShellLoaded;
        }

        public Guid FolderId
        {
            set => (DataContext as IBatchViewModel).SetFolderId(value);
        }

        /// <summary>
        /// Window.GetWindow needs the control to be in a visual tree, which is why the hookup waits
        /// for Loaded rather than running in the constructor.
        /// </summary>
        void OnShellLoaded(object sender, RoutedEventArgs e)
        {
            var window = Window.GetWindow(this);

            if (DataContext is Common.Infrastructure.Interfaces.ICloseable closable && window != null)
            {
                closable.RequestClose += window.Close;
                window.Closed += WindowClosing;
            }
        }

        /// <summary>
        /// Detaches both handlers so the view model no longer holds the window's Close method.
        /// </summary>
        void WindowClosing(object sender, EventArgs e)
        {
            var window = (Window)sender;
            if (DataContext is Common.Infrastructure.Interfaces.ICloseable closable && window != null)
            {
                closable.RequestClose -= window.Close;
                window.Closed -= WindowClosing;
            }
        }

        /// <summary>
        /// The tasks chosen in the list are the view model's SelectedTasks, which submit reads.
        /// </summary>
        void TasksSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selectedTasks = (DataContext as IBatchViewModel).SelectedTasks;
            // Removals are applied before additions, so an item reported in both ends up in
            // SelectedTasks.
            foreach (ITaskViewModel task in e.RemovedItems) selectedTasks.Remove(task);
            foreach (ITaskViewModel task in e.AddedItems) selectedTasks.Add(task);
        }

        #region IInteractionRequestAware members

        /// <summary>
        /// Prism sets these when the view is shown through an interaction request.
        /// </summary>
        public Action FinishInteraction { get; set; }

        public INotification Notification { get; set; }

        #endregion
    }
}
