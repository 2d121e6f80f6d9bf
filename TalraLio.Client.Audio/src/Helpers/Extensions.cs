/*
 * Holds logging helpers for audio errors and a root-mean-square calculation over samples.
 * LogException adds a COM error's HRESULT as eight hex digits to the message before logging, and
 * LogAndThrowAudioException logs in that way and then always throws an AudioException wrapping the
 * original.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using TalraLio.Client.API;

namespace TalraLio.Client.Audio.Helpers
{
    internal static class LoggerExtensions
    {
        public static void LogAndThrowAudioException(this ILoggerService loggerService, Exception ex, string message)
        {
            loggerService.LogException(ex, message);
            throw new AudioException(message, ex);
        }

        public static void LogException(this ILoggerService loggerService, Exception ex, string message)
        {
            if (ex is COMException comException)
            {
                message = string.Format("{0} : hr = 0x{1}", message, comException.ErrorCode.ToString("X8"));
            }

            loggerService.Error(ex, message);
        }
    }

    internal static class Extensions
    {
        public static double RootMeanSquare(this IList<double> samples)
        {
            double squaredSum = 0.0;

            if (samples != null && samples.Count > 0)
            {
                squaredSum += samples.Sum(sample => sample * sample);

                // Example: samples 3 and 4 give sqrt((9 + 16) / 2), about 3.54; null or empty
                // input returns 0.
                squaredSum = Math.Sqrt(squaredSum / samples.Count);
            }

            return squaredSum;
        }
    }
}
