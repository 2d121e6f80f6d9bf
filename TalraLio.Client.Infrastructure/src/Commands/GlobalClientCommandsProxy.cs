/*
 * Exposes the global close and restart commands through an instance interface so consumers can
 * receive them by injection; both getters return the shared static objects, and ShowAttachment is
 * not exposed.
 */
namespace TalraLio.Client.Infrastructure.Commands
{
    using System.Diagnostics.CodeAnalysis;

    using TalraLio.Client.Common.Infrastructure.Interfaces;

    using Microsoft.Practices.Prism.Commands;

    [ExcludeFromCodeCoverage]
    public class GlobalClientCommandsProxy : IGlobalCloseCommandProxy
    {
        public CompositeCommand CloseCommand
        {
            get
            {
                return GlobalClientCommands.CloseCommand;
            }
        }

        public CompositeCommand RestartCommand
        {
            get 
            {
                return GlobalClientCommands.RestartCommand;
            }
        }
    }
}
