/*
 * Application-wide Prism composite commands for the settings screens. Views register child
 * commands into SaveCommand or CloseCommand, and executing a composite runs its registered
 * children. SaveCommand is a CompleteCompositeCommand, so listeners can act once every child of a
 * save has run.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.Prism.Commands;

namespace TalraLio.Client.Common.Infrastructure.Commands
{
    [ExcludeFromCodeCoverage]
    public static class GlobalSettingsCommands
    {
        /// <summary>
        /// Passing true turns on Prism's command-activity monitoring, so only active children
        /// (IActiveAware) take part in CanExecute and Execute.
        /// </summary>
        public static readonly CompleteCompositeCommand SaveCommand = new CompleteCompositeCommand(true);
        public static readonly CompositeCommand CloseCommand = new CompositeCommand();
    }

    [ExcludeFromCodeCoverage]
    public class SaveSettingsEventArgs : EventArgs
    {
        public bool DisplayRestartNotification { get; set; }
        public bool RequiresCurrentFolderRefresh { get; set; }
        public bool StopWindowClosure { get; set; }
    }

    [ExcludeFromCodeCoverage]
    public class CompleteCompositeCommand : CompositeCommand
    {
        public CompleteCompositeCommand()
        {
        }

        public CompleteCompositeCommand(bool monitorCommandActivity)
            : base(monitorCommandActivity)
        {
        }

        /// <summary>
        /// Starts with an empty delegate so Execute can invoke the event without a null check, even
        /// when nobody has subscribed.
        /// </summary>
        public event Action CommandExecuteCompleted = () => { };

        public override void Execute(object parameter)
        {
            base.Execute(parameter);
            // Raised only after base.Execute returns, so an exception from a child command stops
            // it from firing.
            CommandExecuteCompleted();
        }
    }
}
