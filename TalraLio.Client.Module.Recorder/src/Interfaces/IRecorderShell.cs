using System.Windows;
using TalraLio.Client.Common.UI.Interfaces;

namespace TalraLio.Client.Module.Recorder.Interfaces
{
    /// <summary>
    /// A service which can work with the recorder shell to carry out specific actions.
    /// </summary>
    public interface IRecorderShell : IDependencyObject
    {
        /// <summary>
        /// Shows the recorder shell.
        /// </summary>
        void Show();

        /// <summary>
        /// Determines whether the recorder shell is visible or not.
        /// </summary>
        bool IsVisible { get; }

        /// <summary>
        /// Activates the recorder shell.
        /// </summary>
        /// <returns>Whether or not the recorder shell was successfully activated or not.</returns>
        bool Activate();

        /// <summary>
        /// Gets or sets the window state of the recorder shell.
        /// </summary>
        WindowState WindowState { get; set; }
    }
}
