/*
 * Wraps the COM BHWavFileSplitter. SplitWavFile creates the splitter, passes it the part count and
 * overlap, and wraps each resulting file info. Dispose then releases the COM objects. The returned
 * list and its wrappers are only usable until Dispose, which clears that same list and frees the
 * underlying objects.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using TalraLio.Interop2;

namespace TalraLio.Client.Infrastructure.Helpers
{
    [ExcludeFromCodeCoverage]
    public class WavFileSplitterWrapper : IWavFileSplitterWrapper
    {
        private BHSplitFileInfo[] _resultingFileInfo;
        private IList<ISplitFileInfoWrapper> _splitFileInfo;
        private BHWavFileSplitter _wavFileSplitter;

        public void Dispose()
        {
            // The list is the instance returned by SplitWavFile, so clearing it also empties the
            // caller's list.
            _splitFileInfo?.Clear();

            if (_resultingFileInfo != null)
            {
                for (var i = 0; i < _resultingFileInfo.Length; i++)
                {
                    // Releases every raw entry in the array, not just the first
                    // resultingFilesCreated.
                    Marshal.FinalReleaseComObject(_resultingFileInfo.GetValue(i));
                }
            }

            if (_wavFileSplitter != null)
            {
                Marshal.FinalReleaseComObject(_wavFileSplitter);
                _wavFileSplitter = null;
            }
        }

        public IList<ISplitFileInfoWrapper> SplitWavFile(string wavFilePath, ISplitVoiceTaskHelper splitVoiceTaskHelper)
        {
            _wavFileSplitter = new BHWavFileSplitter();
            uint resultingFilesCreated;

            // NumberOfParts and Overlap are cast to uint, so a negative value becomes a very large
            // unsigned number.
            _wavFileSplitter.SplitWavFile(wavFilePath, (uint) splitVoiceTaskHelper.NumberOfParts,
                (uint) splitVoiceTaskHelper.Overlap, out resultingFilesCreated, out _resultingFileInfo);
            _splitFileInfo = new List<ISplitFileInfoWrapper>((int) resultingFilesCreated);

            // Only the first resultingFilesCreated entries of the returned array are wrapped.
            for (var i = 0; i < resultingFilesCreated; i++)
            {
                _splitFileInfo.Add(new SplitFileInfoWrapper((IBHSplitFileInfo) _resultingFileInfo.GetValue(i)));
            }

            return _splitFileInfo;
        }
    }
}
