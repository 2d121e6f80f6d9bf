/*
 * Maps a recorder State to tooltip text from the module's resources. Only Recording and Playing
 * have texts; any other State makes both methods throw InvalidOperationException.
 */
using System;
using TalraLio.Client.Infrastructure.States;
using TalraLio.Client.Module.Recorder.Properties;

namespace TalraLio.Client.Module.Recorder.Converters
{
    internal class TooltipProvider : ITooltipProvider
    {
        /// <summary>
        /// Active texts offer to pause what is running: PauseRecording or PausePlaying.
        /// </summary>
        public string GetActiveTooltip(State state)
        {
            switch (state)
            {
                case State.Recording:
                    return Resources.PauseRecording;
                case State.Playing:
                    return Resources.PausePlaying;
                default:
                    throw new InvalidOperationException($"No active tooltip is available for the state '{ state }'");
            }
        }

        /// <summary>
        /// Inactive texts offer to start it: RecordWithShortcut or Play.
        /// </summary>
        public string GetInactiveTooltip(State state)
        {
            switch (state)
            {
                case State.Recording:
                    return Resources.RecordWithShortcut;
                case State.Playing:
                    return Resources.Play;
                default:
                    throw new InvalidOperationException($"No inactive tooltip is available for the state '{ state }'");
            }
        }
    }
}
