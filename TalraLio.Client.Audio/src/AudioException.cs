/*
 * Carries an AudioError code alongside the usual message and inner exception. Every constructor
 * funnels into the three-argument one, using AudioError.General when no code is given and null for
 * a missing message or inner exception.
 */
using System;

namespace TalraLio.Client.Audio
{
    public class AudioException : Exception
    {
        // ReSharper disable once ConvertToAutoPropertyWhenPossible
        public AudioError ErrorCode
        {
            get;
            private set;
        }

        // ReSharper disable once MemberCanBeProtected.Global
        public AudioException()
            : this(AudioError.General)
        {
        }

        // ReSharper disable once MemberCanBeProtected.Global
        public AudioException(AudioError errorCode)
            : this(errorCode, null)
        {
        }

        public AudioException(string message)
            : this(AudioError.General, message)
        {
        }

        public AudioException(AudioError errorCode, string message)
            : this(errorCode, message, null)
        {
        }

        public AudioException(string message, Exception ex)
            : this(AudioError.General, message, ex)
        {
        }

        // ReSharper disable once MemberCanBeProtected.Global
        public AudioException(AudioError errorCode, string message, Exception innerException)
            : base(message, innerException)
        {
            // Set only here, so an exception's code never changes after construction.
            ErrorCode = errorCode;
        }
    }
}
