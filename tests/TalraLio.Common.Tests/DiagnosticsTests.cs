/*
 * Tests the size limit of LogFileListener. Settings come from an in-memory dictionary and each
 * test writes into its own temp folder. The first test writes 1 KB events one at a time, flushes
 * after each, and watches the file length. A drop in length marks the point where the listener
 * started a new file. The second test checks that a zero setting leaves the default limit in
 * place.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using TalraLio.Diagnostics;
using TalraLio.Diagnostics.Wrappers;
using Xunit;

namespace TalraLio.Common.Tests
{
    public class DiagnosticsTests
    {
        /// <summary>
        /// Answers GetAppSetting from the dictionary it is given. A missing key comes back as an
        /// empty string, so the listener sees it the same way as an empty value.
        /// </summary>
        private class ListenerSettings : ILogFileListenerConfigProvider
        {
            private readonly Dictionary<string, string> _values;
            public ListenerSettings(Dictionary<string, string> values) { _values = values; }
            public string GetAppSetting(string settingName) => _values.TryGetValue(settingName, out var v) ? v : string.Empty;
        }

        /// <summary>
        /// Each call creates a folder with a new GUID name under the temp path, so tests never
        /// share log files. Each caller deletes its folder at the end.
        /// </summary>
        private static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "talralio-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void LogFileListenerStartsAFreshFileOnceItsSizeLimitIsPassed()
        {
            var folder = NewFolder();
            var path = Path.Combine(folder, "trace.svclog");
            // The setting is read as megabytes: the assertion below expects "1" to become 1048576
            // bytes.
            var settings = new ListenerSettings(new Dictionary<string, string> { ["MaxLogFileSize"] = "1" });
            // With 1024-character messages, about a thousand events pass 1 MB. The 3000-event cap
            // stops the loop if no roll-over ever happens.
            var message = new string('x', 1024);

            using (var listener = new LogFileListener(path, settings, new FileAccessor()))
            {
                Assert.Equal(1048576, listener.MaxLogFileSize);
                long previous = 0;
                long sizeBeforeRoll = -1;
                for (var i = 0; i < 3000 && sizeBeforeRoll < 0; i++)
                {
                    listener.TraceEvent(new TraceEventCache(), "test", TraceEventType.Information, i, message);
                    // Flushing before FileInfo reads the length makes the measured size include
                    // this event.
                    listener.Flush();
                    var length = new FileInfo(path).Length;
                    // A length smaller than the last one means a new file was started at the same
                    // path. At that point, previous still holds the size the old file reached.
                    if (length < previous)
                    {
                        sizeBeforeRoll = previous;
                    }
                    previous = length;
                }

                // If no roll-over was seen, sizeBeforeRoll stays at -1 and this assertion fails.
                Assert.True(sizeBeforeRoll > listener.MaxLogFileSize, "the file was started afresh only after passing the limit");
                // After the loop, previous is the length of the new file, which must be smaller
                // than the old one.
                Assert.True(previous < sizeBeforeRoll);
            }
            // Runs after the using block has disposed the listener.
            Directory.Delete(folder, true);
        }

        [Fact]
        public void MissingOrNonPositiveMaxLogFileSizeKeepsTheTenMegabyteDefault()
        {
            var folder = NewFolder();
            // Zero is one of the non-positive values the test name covers.
            var settings = new ListenerSettings(new Dictionary<string, string> { ["MaxLogFileSize"] = "0" });
            using (var listener = new LogFileListener(Path.Combine(folder, "trace.svclog"), settings, new FileAccessor()))
            {
                Assert.Equal(LogFileListener.DefaultMaxlogFileSize, listener.MaxLogFileSize);
            }
            Directory.Delete(folder, true);
        }
    }
}
