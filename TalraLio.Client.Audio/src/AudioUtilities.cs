/*
 * Maps a free-text message to an AudioError by searching it for fixed code substrings, one per
 * error. The instance method GetAudioError forwards to the static GetErrorFromMessage, so callers
 * using the IAudioUtilities interface and static callers get the same mapping.
 */
using TalraLio.Client.Audio.Interfaces;

// ReSharper disable once CheckNamespace
namespace TalraLio.Client.Audio
{
    internal class AudioUtilities : IAudioUtilities
    {
        public AudioError GetAudioError(string message)
        {
            return GetErrorFromMessage(message);
        }

        /// <summary>
        /// Map a MAC message (containing an HResult) to an AudioError.
        /// </summary>
        /// <param name="message">Task start message.</param>
        /// <returns>AudioError if one can be mapped otherwise AudioError.General.</returns>
        public static AudioError GetErrorFromMessage(string message)
        {
            // Null or empty input cannot match any code, so it returns General before Contains is
            // ever called on it.
            if(string.IsNullOrEmpty(message))
            {
                return AudioError.General;
            }

            // The checks run in this fixed order and the first match wins. A message carrying two
            // codes therefore maps to whichever comes earlier in this chain, not earlier in the
            // text; Contains here is ordinal and case-sensitive.
            if(message.Contains(ErrorMessages.NoRecordingDevice))
            {
                return AudioError.NoRecordingDevice;
            }
            
            if(message.Contains(ErrorMessages.NoPlaybackDevice))
            {
                return AudioError.NoPlaybackDevice;
            }
            
            if(message.Contains(ErrorMessages.AudioChannelNotDetected))
            {
                return AudioError.AudioChannelNotDetected;
            }
            
            // Two distinct codes collapse onto the same AudioChannelIncompatible value.
            if(message.Contains(ErrorMessages.AudioChannelInCompatible) || message.Contains(ErrorMessages.AudioChannelWrongVersion))
            { 
                return AudioError.AudioChannelIncompatible;
            }
            
            if(message.Contains(ErrorMessages.AudioChannelRequiresTerminalServer))
            { 
                return AudioError.AudioChannelRequiresTerminalServer;
            }
            
            if (message.Contains(ErrorMessages.AudioChannelTerminalServerAddOns)) 
            {
                return AudioError.AudioChannelTerminalServerAddOns;
            }
            
            if(message.Contains(ErrorMessages.AudioChannelAlreadyInUse))
            {
                return AudioError.AudioChannelAlreadyInUse;
            }
            
            if(message.Contains(ErrorMessages.NoDeviceDetected))
            { 
                return AudioError.NoDeviceDetected;
            }

            if (message.Contains(ErrorMessages.PlaybackDeviceRemoved))
            {
                return AudioError.PlaybackDeviceRemoved;
            }
            // Any message containing none of the codes, such as plain text with no recognised
            // fragment, ends up as General.
            return AudioError.General;
        }

        /// <summary>
        /// Holds the substrings matched above; each value is compared as a literal fragment and
        /// never parsed.
        /// </summary>
        private static class ErrorMessages
        {
            public const string NoRecordingDevice = "BAA1010E";
            public const string NoPlaybackDevice = "BAA1000E";
            public const string AudioChannelNotDetected = "BAL1010E";
            public const string AudioChannelInCompatible = "BAL1012E";
            public const string AudioChannelWrongVersion = "BAL1011I";
            public const string AudioChannelRequiresTerminalServer = "BAL1016W";
            public const string AudioChannelTerminalServerAddOns = "BAL1015E";
            public const string AudioChannelAlreadyInUse = "BAADL0CE";
            public const string PlaybackDeviceRemoved = "BAA1055E";
            public const string NoDeviceDetected = "BAA1015E";
        }
    }
}
