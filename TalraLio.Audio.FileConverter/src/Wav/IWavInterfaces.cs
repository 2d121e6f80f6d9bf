/*
 * Contracts for the WAV steps of conversion: converting or resampling a WAV file, deciding whether
 * a source format needs converting to a target, and validating a file. They also cover wrapping a
 * WAV file into a Selmeria container (returning its path and duration), extracting a WAV file from
 * one, and turning a WAV file into WMA.
 */
using System;
using TalraLio.Audio.Container.Selmeria.Models;
using WaveFormatEx = TalraLio.Audio.FileConverter.Structures.WaveFormatEx;

namespace TalraLio.Audio.FileConverter.Wav
{
    internal interface IWavConverter
    {
        /// <summary>Writes the file in the target format beside the source; returns its path.</summary>
        string CompressWavFile(string srcWavFilePath, WaveFormatEx targetWaveFormat);

        void ResampleWavFile(string inputFile, string outputFile, int sampleRate);

        bool ConversionRequired(WaveFormatEx inputWavFileFormat, WaveFormatEx targetWaveFormat);

        void ValidateWavFile(string inputFile);
    }

    internal interface IWavToSelmeriaConverter
    {
        (string selmeriaFile, TimeSpan FileDuration) ConvertWavToSelmeria(string wavFile, SecurityInfo securityInfo);

        (string selmeriaFile, TimeSpan FileDuration) ConvertWavToSelmeria(string wavFile, SecurityInfo securityInfo, WaveFormatEx targetWaveFormat);
    }

    public interface IWavFileManager
    {
        /// <summary>
        /// Unlike IConversionManager, the target format comes before the SecurityInfo here.
        /// </summary>
        void ExtractWavFromSelmeriaFile(string selmeriaFilePath, string wavFilePath, WaveFormatEx targetWavFormat, SecurityInfo securityInfo);

        void ReSampleFile(string pcmWavFilePath, string resampledFilePath, int sampleRate);

        void ConvertWavToWma(string wavFilePath, string wmaFilePath);
    }
}
