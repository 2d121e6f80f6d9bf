/*
 * Holds three application-wide Prism composite commands, so any module can register handlers and
 * one Execute reaches every registered child command.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.Prism.Commands;

namespace TalraLio.Client.Infrastructure.Commands
{
    [ExcludeFromCodeCoverage]
    public static class GlobalClientCommands
    {
        public static readonly CompositeCommand CloseCommand = new CompositeCommand();

        public static readonly CompositeCommand RestartCommand = new CompositeCommand();

        public static readonly CompositeCommand ShowAttachment = new CompositeCommand();
    }
}
