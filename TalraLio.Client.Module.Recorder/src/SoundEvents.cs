/*
 * RecordingComplete and ErrorAppeared both play the system exclamation sound. Any other SoundEvent
 * value throws InvalidOperationException, so each new event needs its own branch here.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

using System.Media;

using TalraLio.Client.Module.Recorder.Interfaces;

namespace TalraLio.Client.Module.Recorder
{
    [ExcludeFromCodeCoverage]
    public class SoundEvents : ISoundEvents
    {
        public void Play(SoundEvent soundEvent)
        {
            if ((soundEvent == SoundEvent.RecordingComplete) || (soundEvent == SoundEvent.ErrorAppeared))
            {
                SystemSounds.Exclamation.Play();
            }
            else
            {
                throw new InvalidOperationException("Unknown sound event requested.");
            }
        }
    }
}
