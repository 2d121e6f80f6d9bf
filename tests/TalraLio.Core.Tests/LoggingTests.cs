/*
 * Checks that an info message logged through CalriNor also reaches a text listener added to its
 * TraceSource.
 */
using System.Diagnostics;
using System.IO;
using TalraLio.Logging;
using Xunit;

namespace TalraLio.Core.Tests
{
    public class LoggingTests
    {
        [Fact]
        public void LoggerMirrorsWrittenEventToItsTraceSource()
        {
            var writer = new StringWriter();
            var logger = new CalriNor { LogSource = "TalraLio Test", LogLevel = LogLevel.LOG_INFO };
            // The All level keeps the source switch from filtering out the information event.
            logger.TraceSource.Switch.Level = SourceLevels.All;
            logger.TraceSource.Listeners.Add(new TextWriterTraceListener(writer));
            logger.LogInfo("hello from the test");
            // Flushing before reading the writer makes sure the listener has written its text.
            logger.TraceSource.Flush();
            Assert.Contains("hello from the test", writer.ToString());
        }
    }
}
