namespace TalraLio.Client.Infrastructure.Helpers
{
    public interface IWavFileSplitterFactory
    {
        /// <summary>
        ///  Gets a new instance of a WavFileSplitterWrapper.
        /// </summary>
        /// <returns>A wrapped version of the BHWavFileSplitter</returns>
        IWavFileSplitterWrapper GetNewWavFileSplitter();
    }
}

namespace TalraLio.Client.Infrastructure.Helpers
{
    /// <summary>
    /// Dispose releases the COM objects behind the split results, so results must not be used
    /// afterwards.
    /// </summary>
    public interface IWavFileSplitterWrapper : System.IDisposable
    {
        /// <summary>
        ///     Splits the wav file as per the IBHWavFileSplitter implementation
        /// </summary>
        System.Collections.Generic.IList<ISplitFileInfoWrapper> SplitWavFile(string wavFilePath, ISplitVoiceTaskHelper splitVoiceTaskHelper);
    }
}
