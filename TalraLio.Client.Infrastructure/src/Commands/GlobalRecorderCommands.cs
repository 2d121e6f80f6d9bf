/*
 * Recorder close and show-attachment commands, separate objects from the same-named
 * GlobalClientCommands fields, so registrations never cross between them.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.Prism.Commands;

namespace TalraLio.Client.Infrastructure.Commands
{
    [ExcludeFromCodeCoverage]
    public static class GlobalRecorderCommands
    {
        public static readonly CompositeCommand CloseCommand = new CompositeCommand();

        public static readonly CompositeCommand ShowAttachment = new CompositeCommand();
    }
}
