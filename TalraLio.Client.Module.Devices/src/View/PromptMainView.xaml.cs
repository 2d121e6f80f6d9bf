using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Module.Devices.Events;
using TalraLio.Client.Module.Devices.ViewModel;
using Microsoft.Practices.Prism.Regions;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace TalraLio.Client.Module.Devices.View
{
    [ExcludeFromCodeCoverage]
    public partial class PromptMainView : UserControl, INavigationAware
    {
        /// <summary>
        /// Dates and numbers are formatted with the current thread culture rather than WPF's
        /// default language.
        /// </summary>
        public PromptMainView(IPromptViewModel vmModel)
        {
            this.Language = XmlLanguage.GetLanguage(Thread.CurrentThread.CurrentCulture.Name);

            this.DataContext = vmModel;
            // Focus is set on the user search field once the view is built.
            InitializeComponent();
            this.Loaded += this.ViewLoaded;

            vmModel.UserSearch.IsFocused = true;
        }

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            ((IPromptViewModel)DataContext).OnNavigatedTo(navigationContext.Parameters);
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        /// <summary>
        /// A row's priority choice runs the view model's OpenCalendarCommand, as the grid's cell change did;
        /// the first selection made when the row loads (nothing removed) is not a change.
        /// </summary>
        private void PriorityComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var portableTask = ((FrameworkElement)sender).DataContext as IPortableTaskViewModel;
            ((IPromptViewModel)DataContext).OpenCalendarCommand.Execute(
                new ValueUpdatedEventArgs(nameof(IPortableTaskViewModel.SelectedPriority), portableTask, e.RemovedItems.Count > 0));
        }

        /// <summary>
        /// The date picker's OK and Clear close it; CalendarClosedCommand then detaches the row it was open
        /// for, so the next row's date does not reach it too.
        /// </summary>
        private void DatePickerButtonClick(object sender, RoutedEventArgs e)
        {
            ((IPromptViewModel)DataContext).CalendarClosedCommand.Execute(null);
        }

        /// <summary>
        /// Hooks Closed rather than Closing, so closing is never cancelled here, unlike the device
        /// selection view.
        /// </summary>
        private void ViewLoaded(object sender, RoutedEventArgs e)
        {
            var window = Window.GetWindow(this);

            if (DataContext is ICloseable && window != null)
            {
                (DataContext as ICloseable).RequestClose += window.Close;
                window.Closed += this.WindowClosing;
            }
        }

        /// <summary>
        /// Detaches both handlers once the window has closed so neither side keeps the other alive.
        /// </summary>
        private void WindowClosing(object sender, EventArgs e)
        {
            var window = (Window)sender;
            if (DataContext is ICloseable && window != null)
            {
                (DataContext as ICloseable).RequestClose -= window.Close;
                window.Closed -= this.WindowClosing;
            }
        }
    }
}
