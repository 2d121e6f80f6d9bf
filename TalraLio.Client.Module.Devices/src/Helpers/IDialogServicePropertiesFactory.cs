/*
 * Creates DialogServiceProperties objects through one parameterless method.
 */
using TalraLio.Client.Common.Infrastructure.Interaction;

namespace TalraLio.Client.Module.Devices.Helpers
{
    public interface IDialogServicePropertiesFactory
    {
        TalraLio.Client.Common.Infrastructure.Interaction.DialogServiceProperties Create();
    }
}
