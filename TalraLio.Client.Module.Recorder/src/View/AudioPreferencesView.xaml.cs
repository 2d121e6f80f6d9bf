/*
 * Code-behind that takes its view model from the global service locator. Once loaded, it lets that
 * view model bring the host window to the front.
 */
using System.Windows;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Module.Recorder.Interfaces;
using CommonServiceLocator;

namespace TalraLio.Client.Module.Recorder.View
{
    /// <summary>
    /// Interaction logic for AudioPreferencesView.xaml
    /// </summary>
    public partial class AudioPreferencesView
    {
        public AudioPreferencesView()
        {
            InitializeComponent();
            DataContext = ServiceLocator.Current.GetInstance<IAudioPreferencesViewModel>();
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // GetWindow returns null when the view is not hosted in a window; then nothing is
            // hooked up.
            var win = Window.GetWindow(this);

            if (win != null)
            {
                // Only a view model that implements IViewActivator can ask for activation.
                var activator = DataContext as IViewActivator;
                if (activator != null)
                {
                    activator.RequestActivate += win.Activate;
                }
            }
        }
    }
}
