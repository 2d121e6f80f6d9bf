/*
 * Chooses a button image for a recorder state, in an active and an inactive form, and loads it as
 * a bitmap from this assembly's packed resources. Both methods run the same switch on the state.
 * Record and Play choose between two files based on further fields of the state, Rewind and
 * FastForward each have one fixed file, and any other state throws.
 */
namespace TalraLio.Client.Module.Recorder.Converters
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using TalraLio.Client.Common.Infrastructure;
    using TalraLio.Client.Infrastructure.States;

    /// <summary>
    /// Provides methods to get active and inactive buttons 
    /// </summary>
    internal class ImageSourceProvider : IImageSourceProvider
    {
        #region public methods

        /// <summary>
        /// Gets the active button
        /// </summary>
        /// <param name="recorderState">current state of the recorder</param>
        /// <returns></returns>
        [ExcludeFromCodeCoverage]
        public ImageSource GetActiveImage(RecorderState recorderState)
        {
            string imageName;
            switch (recorderState.State)
            {
                case State.Record:
                    // Insert mode shows the Record image and every other mode shows the Insert
                    // image.
                    imageName = recorderState.RecordMode == RecordMode.Insert
                        ? "Resources/Record-Active-64.png"
                        : "Resources/Insert-Active-64.png";
                    break;
                case State.Play:
                    // The -64 file is used only when the recorder is playback-only and its context
                    // is not Rtt. For example, PlaybackOnly true with context Rtt gives
                    // Play-Active-48.
                    imageName = recorderState.PlaybackOnly && recorderState.Context != RecorderContext.Rtt
                        ? "Resources/Play-Active-64.png"
                        : "Resources/Play-Active-48.png";
                    break;
                case State.Rewind:
                    imageName = "Resources/Rewind-Active-48.png";
                    break;
                case State.FastForward:
                    imageName = "Resources/Forward-Active-48.png";
                    break;
                // Only Record, Play, Rewind and FastForward have images, so callers must not ask
                // for any other state.
                default:
                    throw new InvalidOperationException(
                        string.Format("No active image is available for the state '{0}'", recorderState.State));
            }

            return new BitmapImage(new Uri(string.Format(
                "pack://application:,,,/TalraLio.Client.Module.Recorder;component/{0}", imageName)));
        }

        /// <summary>
        /// Gets the inactive button
        /// </summary>
        /// <param name="recorderState">current state of the recorder</param>
        /// <returns></returns>
        [ExcludeFromCodeCoverage]
        public ImageSource GetInactiveImage(RecorderState recorderState)
        {
            // Mirrors GetActiveImage with the Inactive file of each pair, so both switches must
            // keep the same states and selection conditions.
            string imageName;
            switch (recorderState.State)
            {
                case State.Record:
                    imageName = recorderState.RecordMode == RecordMode.Insert
                                ? "Resources/Record-Inactive-64.png"
                                : "Resources/Insert-Inactive-64.png";
                    break;
                case State.Play:
                    imageName = recorderState.PlaybackOnly && recorderState.Context != RecorderContext.Rtt
                                ? "Resources/Play-Inactive-64.png"
                                : "Resources/Play-Inactive-48.png";
                    break;
                case State.Rewind:
                    imageName = "Resources/Rewind-Inactive-48.png";
                    break;
                case State.FastForward:
                    imageName = "Resources/Forward-Inactive-48.png";
                    break;
                default:
                    throw new InvalidOperationException(
                        string.Format("No inactive image is available for the state '{0}'", recorderState.State));
            }

            return new BitmapImage(new Uri(string.Format(
                "pack://application:,,,/TalraLio.Client.Module.Recorder;component/{0}", imageName)));
        }
        #endregion
    }
}
