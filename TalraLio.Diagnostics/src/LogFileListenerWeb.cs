/*
 * Adds rolling to LogFileListener. When the cap is passed, the current log is renamed to a unique
 * timestamped name and a fresh file opens under the original name. An index file beside the log
 * lists rolled files oldest first and is trimmed to NumberOfLogsToKeep. The two concrete listeners
 * differ only in their configuration file and whether the AppDomain suffix applies.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Collections.Generic;
using System.Web;
using System.Web.Configuration;
using TalraLio.Diagnostics.Wrappers;
using TalraLio.Logging;

namespace TalraLio.Diagnostics
{
    [ExcludeFromCodeCoverage]
    public abstract class LogFileListenerBase : LogFileListener
    {
        /// <summary>
        /// Separate from the base lock; the rename and the index update run under it.
        /// </summary>
        private static readonly object _lock = new object();
        private readonly int _numberOfLogsToKeep;
        private const int DefaultMaxNumberOfLogs = 1;
        private const string NumberOfLogsToKeep = "NumberOfLogsToKeep";

        private bool _renameLogFile;

        protected LogFileListenerBase(string filename)
            : this(filename, new LogFileListenerConfigProvider())
        {
        }

        protected LogFileListenerBase(string fileName, ILogFileListenerConfigProvider configEditor)
            : this(fileName, configEditor, true)
        {

        }

        protected LogFileListenerBase(string fileName, ILogFileListenerConfigProvider configEditor, bool formatFileName)
            : base(fileName, configEditor, new FileAccessor(), formatFileName)
        {
            // For NumberOfLogsToKeep, a missing or non-numeric value means 1 and 0 deletes each
            // rolled file at once. A negative value keeps every file.
            if (!Int32.TryParse(ConfigEditor.GetAppSetting(NumberOfLogsToKeep), out _numberOfLogsToKeep))
                _numberOfLogsToKeep = DefaultMaxNumberOfLogs;

            if (_numberOfLogsToKeep < 0)
                CalriNor.Warning("LogFileListenerBase, the number of logs to keep is unlimited manual management will be required.");
        }

        /// <summary>
        /// Replaces the base handler, so the base truncation flag is never set and rolling happens
        /// instead.
        /// </summary>
        public override void OnMaxFileSizeExceeded()
        {
            _renameLogFile = true;
        }

        protected override void TruncateLogFileIfNecessary()
        {
            lock (_lock)
            {
                if (_renameLogFile)
                {
                    _renameLogFile = false;

                    if (File.Exists(LogFileName))
                    {
                        Writer.Close();

                        // Chosen while the file is still in place, because the name uses its
                        // creation time.
                        var newFile = GetUniqueLogFilePath();

                        try
                        {
                            // If the move fails, the error is logged and the same file is reopened
                            // below.
                            File.Move(LogFileName, newFile);
                        }
                        catch (Exception exception)
                        {
                            CalriNor.Exception(exception);
                        }

                        ManageLogRecords(newFile);

                        // After a successful move, this opens a new, empty file under the original
                        // name.
                        ConfigureTextWriter();
                    }
                }
            }
        }

        /// <summary>
        /// Index entries are kept oldest first. With a limit of 2, index [a, b] and new file c, the
        /// list becomes [a, b, c], a is deleted and [b, c] is written back. A file that cannot be
        /// deleted still drops out of the index.
        /// </summary>
        private void ManageLogRecords(string newFile)
        {
            if (_numberOfLogsToKeep > 0)
            {
                var listOfLogsFilePath = GetLogFileIndexPath();
                var listOfLogs = new List<string>();

                // Without an index, the new file starts a fresh index and nothing older is
                // trimmed.
                if (File.Exists(listOfLogsFilePath))
                {
                    try
                    {
                        listOfLogs = new List<string>(File.ReadAllLines(listOfLogsFilePath));
                    }
                    catch (Exception exception)
                    {
                        CalriNor.Exception(exception);
                        // If the index cannot be read, the method stops before rewriting it and
                        // leaves it as it was.
                        return;
                    }
                    listOfLogs.Add(newFile);

                    if (listOfLogs.Count > _numberOfLogsToKeep)
                    {
                        while (listOfLogs.Count > _numberOfLogsToKeep)
                        {
                            var fileToDelete = listOfLogs[0];

                            try
                            {
                                if (File.Exists(fileToDelete)) File.Delete(fileToDelete);
                            }
                            catch (Exception exception)
                            {
                                CalriNor.Exception(exception);
                            }

                            listOfLogs.RemoveAt(0);
                        }
                    }
                }
                else
                {
                    listOfLogs.Add(newFile);
                }

                try
                {
                    File.WriteAllLines(listOfLogsFilePath, listOfLogs.ToArray());
                }
                catch (Exception exception)
                {
                    CalriNor.Exception(exception);
                }
            }
            else if (_numberOfLogsToKeep == 0)
            {
                try
                {
                    File.Delete(newFile);
                }
                catch (Exception exception)
                {
                    CalriNor.Exception(exception);
                }
            }
        }

        private string GetLogFilesDirectory()
        {
            return Path.GetDirectoryName(LogFileName);
        }

        private string GetLogFileIndexPath()
        {
            var logFilesDirectory = GetLogFilesDirectory();
            var logFileWithoutExtension = Path.GetFileNameWithoutExtension(LogFileName);

            // For example, "trace.svclog" gives "trace_LogIndex.txt" in the same directory.
            return Path.Combine(logFilesDirectory, string.Format("{0}_LogIndex.txt", logFileWithoutExtension));
        }

        /// <summary>
        /// Builds "&lt;name&gt;_&lt;creation time yyyyMMddHHmmssfff&gt;_&lt;n&gt;&lt;ext&gt;". It
        /// starts n at 1 and raises it until no file of that name exists.
        /// </summary>
        private string GetUniqueLogFilePath()
        {
            var logFilesDirectory = GetLogFilesDirectory();
            var logFileWithoutExtension = Path.GetFileNameWithoutExtension(LogFileName);
            var fileCreationDateTimeString = File.GetCreationTimeUtc(LogFileName).ToString("yyyyMMddHHmmssfff");
            var extension = Path.GetExtension(LogFileName);

            string uniqueFilePath;
            var counter = 1;

            do
            {
                uniqueFilePath = Path.Combine(logFilesDirectory,
                    string.Format("{0}_{1}_{2}{3}", logFileWithoutExtension, fileCreationDateTimeString, counter++, extension));
            }
            while (File.Exists(uniqueFilePath));

            return uniqueFilePath;
        }
    }

    /// <summary>
    /// Rolling listener configured from the executable's app settings, with the AppDomain suffix
    /// applied.
    /// </summary>
    public class RollingLogFileListener : LogFileListenerBase
    {
        public RollingLogFileListener(string fileName)
            : base(fileName, new LogFileListenerConfigProvider())
        {
        }
    }

    /// <summary>
    /// Rolling listener configured from the web application's root Web.config, without the
    /// AppDomain suffix.
    /// </summary>
    public class RollingLogFileListenerWeb : LogFileListenerBase
    {
        public RollingLogFileListenerWeb(string filename)
            : base(filename, new LogFileListenerConfigProvider(WebConfigurationManager.OpenWebConfiguration("~")), false)
        {
        }
    }
}
