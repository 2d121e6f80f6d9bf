/*
 * Shares save and close commands for user editing across modules; save uses a
 * CompleteCompositeCommand constructed with true.
 */
namespace TalraLio.Client.Infrastructure.Commands
{
    using TalraLio.Client.Common.Infrastructure.Commands;
    using Microsoft.Practices.Prism.Commands;

    public static class GlobalEditUserCommands
    {
        public static readonly CompleteCompositeCommand SaveCommand = new CompleteCompositeCommand(true);

        public static readonly CompositeCommand CloseCommand = new CompositeCommand();
    }
}
