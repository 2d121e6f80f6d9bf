/*
 * Creates one BHErrorHandlerClass on the first GetErrorHandler call and returns that same instance
 * on later calls.
 */
using TalraLio.Interop2;

namespace TalraLio.Client.Module.Recorder.Helpers
{
    public class ErrorHandlerProvider : IErrorHandlerProvider
    {
        private IBHErrorConfiguration _errorConfiguration;

        public IBHErrorConfiguration GetErrorHandler()
        {
            return _errorConfiguration ?? (_errorConfiguration = new BHErrorHandlerClass());
        }
    }
}
