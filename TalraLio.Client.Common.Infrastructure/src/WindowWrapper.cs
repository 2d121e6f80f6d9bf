/*
 * Holds a WPF Window so the application wrapper can return the active window behind
 * IWindowWrapper.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace TalraLio.Client.Common.Infrastructure
{
    [ExcludeFromCodeCoverage]
    public class WindowWrapper : IWindowWrapper
    {
        public WindowWrapper(Window window)
        {
            Window = window;
        }

        public Window Window { get; }
    }
}
