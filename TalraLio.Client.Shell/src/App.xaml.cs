using System.Windows;
using TalraLio.Client.Shell.Bootstrapping;

namespace TalraLio.Client.Shell
{
    /// <summary>The executable's application (Main is generated from App.xaml): it runs the bootstrapper.</summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            new TalraLioBootstrapper().Run();
        }
    }
}
