using Microsoft.Practices.Prism.Commands;

namespace TalraLio.Client.Common.Infrastructure.Commands
{
    public class GlobalCompositeCommands
    {
        /// <summary>
        /// Global composite command for restarting the application.
        /// </summary>
        public static readonly CompositeCommand RestartCommand = new CompositeCommand();
    }
}
