/*
 * Code-behind that binds the injected search view model and ties the view model's close request to
 * the hosting window. On load it subscribes the window's Close to RequestClose. When the window
 * closes, it removes both subscriptions.
 */
using System.Windows;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Module.Recorder.ViewModel;

namespace TalraLio.Client.Module.Recorder.View
{
    /// <summary>
    /// Interaction logic for ImportUserSearchView.xaml
    /// </summary>
    public partial class ImportUserSearchView
    {
        public ImportUserSearchView(IImportUserSearchViewModel vmModel)
        {
            // DataContext is set before InitializeComponent, so the XAML bindings resolve against
            // the view model at once.
            DataContext = vmModel;
            InitializeComponent();
            Loaded += ViewLoaded;
            // Asks for the user search field to take focus as soon as the view exists.
            vmModel.UserSearch.IsFocused = true;
        }

        private void ViewLoaded(object sender, RoutedEventArgs e)
        {
            var win = Window.GetWindow(this);
            if (DataContext is ICloseable && win != null)
            {
                (DataContext as ICloseable).RequestClose += win.Close;
                win.Closed += WindowClosing;
            }
        }

        private void WindowClosing(object sender, System.EventArgs e)
        {
            // The sender is the window whose Closed event fired, which is the one hooked in
            // ViewLoaded.
            var win = (Window)sender;
            if (DataContext is ICloseable && win != null)
            {
                (DataContext as ICloseable).RequestClose -= win.Close;
                win.Closed -= WindowClosing;
            }
        }
    }
}
