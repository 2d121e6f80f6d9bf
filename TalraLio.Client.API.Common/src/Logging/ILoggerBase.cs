/*
 * Logging interface with one method per level. The attribute marks each message as a Serilog
 * message template whose placeholders take the following arguments in order, such as Info("Loaded
 * {Count} files", 3); the overloads without it take the text and the exception as given.
 */
using System;
using Serilog.Core;

namespace TalraLio.Client.API.Common.Logging
{
    public interface ILoggerBase
    {
        [MessageTemplateFormatMethod("message")]
        void Verbose(string message, params object[] properties);

        [MessageTemplateFormatMethod("message")]
        void Debug(string message, params object[] properties);

        [MessageTemplateFormatMethod("message")]
        void Info(string message, params object[] properties);

        [MessageTemplateFormatMethod("message")]
        void Warn(string message, params object[] properties);
        void Warn(Exception exception);
        void Warn(Exception exception, string message);

        [MessageTemplateFormatMethod("message")]
        void Error(string message, params object[] properties);

        [MessageTemplateFormatMethod("message")]
        void Error(Exception ex, string message, params object[] properties);
        void Error(Exception exception);

        void Fatal(string message);
        void Fatal(Exception exception);
        void Fatal(Exception exception, string message);
    }
}
