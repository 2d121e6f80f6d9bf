using System;
using System.Collections.Generic;

using TalraLio.Client.Audio.Helpers;
using TalraLio.Client.Audio.Interfaces;
using TalraLio.Client.Infrastructure.States;

namespace TalraLio.Client.Audio
{
    /// <summary>
    /// Converts raw volume callbacks into a normalised RMS peak over a small batch of samples.
    /// </summary>
    internal class VolumeEvents : IVolumeEvents
    {
        public event Action<double> PeakVolume = delegate { };

        public const uint MinNumVolumeSamples = 1;
        public const uint MaxNumVolumeSamples = 5;
        public const uint DefaultNumVolumeSamples = 2;
        /// <summary>
        /// Divisor that turns a raw 16-bit magnitude into roughly 0 to 1, for example 16384 /
        /// 32767.5 ≈ 0.5.
        /// </summary>
        public const double MaxAbsVolume = 32767.5;

        private readonly IList<double> _samples;

        private IRecordingEvents _recordingEvents;
        public uint NumVolumeSamplesForPeak { get; private set; }

        public VolumeEvents(IRecordingEvents recordingEvents)
            : this(recordingEvents, DefaultNumVolumeSamples)
        {
        }

        public VolumeEvents(IRecordingEvents recordingEvents, uint numVolumeSamples)
        {
            if (recordingEvents == null)
            {
                throw new ArgumentNullException("recordingEvents");
            }

            _recordingEvents = recordingEvents;
            _recordingEvents.StateChanged += OnStateChanged;

            // The sample count is clamped to the range 1 to 5, so 0 becomes 1 and 9 becomes 5.
            if (numVolumeSamples < MinNumVolumeSamples)
            {
                numVolumeSamples = MinNumVolumeSamples;
            }

            if (numVolumeSamples > MaxNumVolumeSamples)
            {
                numVolumeSamples = MaxNumVolumeSamples;
            }

            NumVolumeSamplesForPeak = numVolumeSamples;
            _samples = new List<double>();
        }
        /// <summary>
        /// Adds the volume to a list and checks whether or not mulitple samples are required before
        /// making the peak volume call with the root mean squared value.
        /// </summary>
        /// <param name="volume"></param>
        private void OnVolumeChanged(int volume)
        {
            // With 2 samples of 0.5 and 0.7, the peak is sqrt((0.25 + 0.49) / 2) ≈ 0.61.
            _samples.Add(volume / MaxAbsVolume);
            if (_samples.Count < NumVolumeSamplesForPeak)
            {
                // not got enough samples yet
                return;
            }                     

            // calculate the root mean squared value of the volume samples  so repeated values are accounted for
            var peakVolume = _samples.RootMeanSquare();

            _samples.Clear();
            PeakVolume(peakVolume);
        }

        private void OnStateChanged(State state)
        {
            switch (state)
            {
                case State.Recording:
                case State.Playing:
                    // Entering Recording or Playing adds another handler without removing the old
                    // one, so moving from Recording to Playing without Stopped subscribes twice.
                    _recordingEvents.VolumeChanged += OnVolumeChanged;
                    break;
                case State.Stopped:
                    _recordingEvents.VolumeChanged -= OnVolumeChanged;
                    // Reports zero on stop so meters drop; leftover samples in the list are not
                    // cleared.
                    PeakVolume(0.0);
                    break;
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            // Unhooks VolumeChanged and the StateChanged handler from the constructor.
            if (_recordingEvents != null)
            {
                _recordingEvents.VolumeChanged -= OnVolumeChanged;
                _recordingEvents.StateChanged -= OnStateChanged;
                _recordingEvents = null;
            }
        }

        #endregion
    }
}
