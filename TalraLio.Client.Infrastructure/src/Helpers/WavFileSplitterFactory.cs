/*
 * Factory handing out a new, separately disposable splitter wrapper on every call.
 */
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.Infrastructure.Helpers
{
    [ExcludeFromCodeCoverage]
    public class WavFileSplitterFactory : IWavFileSplitterFactory
    {
        public IWavFileSplitterWrapper GetNewWavFileSplitter()
        {
            return new WavFileSplitterWrapper();
        }
    }
}
