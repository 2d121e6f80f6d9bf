/*
 * Returns an action helper of the requested type T.
 */
using TalraLio.Client.Infrastructure.Helpers.ActionHelpers;

namespace TalraLio.Client.Infrastructure.Helpers
{
    public interface ITaskVerificationFactory
    {
        T VerificationHelper<T>() where T : IActionHelper;
    }
}
