/*
 * Forwards the IApplication shutdown request to the running WPF Application instance.
 */
using System.Windows;
using TalraLio.Client.Common.Infrastructure.Interfaces;

namespace TalraLio.Client.Shell.ViewModel
{
    public class ApplicationWrapper : IApplication     
    {
        public void Shutdown()
        {
            Application.Current.Shutdown();
        }

    }
}
