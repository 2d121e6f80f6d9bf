/*
 * Supplies the IBHErrorConfiguration error handler from the Interop2 layer.
 */
using TalraLio.Interop2;

namespace TalraLio.Client.Module.Recorder.Helpers
{
    public interface IErrorHandlerProvider
    {
        IBHErrorConfiguration GetErrorHandler();
    }
}
