/*
 * Writes XML trace output to a file and keeps that file under a byte cap. Construction reads
 * MaxLogFileSize and LogDirectory, resolves the path and replaces the base Writer with a
 * TraceWriter. When TraceWriter passes the cap, OnMaxFileSizeExceeded only sets a flag. Each trace
 * or write override then calls TruncateLogFileIfNecessary before writing, which closes, deletes
 * and reopens the file. Subclasses override these two members to roll the file instead.
 */
using System;
using System.Diagnostics;
using System.IO;
using TalraLio.Diagnostics.Wrappers;
using TalraLio.Logging;

namespace TalraLio.Diagnostics
{
    public class LogFileListener : XmlWriterTraceListener
    {
        /// <summary>
        /// Static, so truncation is serialised across every instance in the process.
        /// </summary>
        private static readonly object _lock = new object();
        private readonly IFileAccessor _fileAccessor;
        private static readonly int ONEMEGABYTE = 1048576;

        public static readonly long DefaultMaxlogFileSize = 10 * ONEMEGABYTE;

        public long MaxLogFileSize { get; set; }

        public string LogDirectory { get; private set; }

        public string LogFileName { get; set; }
        
        /// <summary>
        /// Set by OnMaxFileSizeExceeded, then consumed and cleared on the next trace call.
        /// </summary>
        private bool TruncateLogFile { get; set; }

        protected ILogFileListenerConfigProvider ConfigEditor { get; set; }

        /// <summary>
        /// Uses the executable's app settings and the real file system, with no AppDomain suffix.
        /// </summary>
        public LogFileListener(string fileName)
            : this(fileName, new LogFileListenerConfigProvider(), new FileAccessor())
        {
        }

        internal LogFileListener(string fileName, ILogFileListenerConfigProvider configEditor, IFileAccessor fileAccessor)
            : this(fileName, configEditor, fileAccessor, false)
        {
        }

        /// <summary>
        /// The base listener gets the name through the same formatting choice. Initialise later
        /// replaces the base writer, so the stored LogFileName is the file actually written.
        /// </summary>
        internal LogFileListener(string fileName, ILogFileListenerConfigProvider configEditor, IFileAccessor fileAccessor, bool formatFileName)
            : base(formatFileName ? FormatLogFileName(fileName) : fileName)

        {
            LogFileName = formatFileName ? FormatLogFileName(fileName) : fileName;
            ConfigEditor = configEditor;
            _fileAccessor = fileAccessor;
            Initialise();
        }

        /// <summary>
        /// Keeps the logs of different AppDomains apart by appending the domain's friendly name.
        /// For example, "trace.svclog" in a domain named "My Site" becomes "trace_My_Site.svclog".
        /// The default domain keeps the name as given. On any exception, a warning is logged and
        /// the input is returned.
        /// </summary>
        public static string FormatLogFileName(string filename)
        {
            try
            {
                var formattedFileName = filename;

                if (!AppDomain.CurrentDomain.IsDefaultAppDomain())
                {
                    var appDomainName = AppDomain.CurrentDomain.FriendlyName;

                    appDomainName = FileUtilities.ReplaceIllegalFileNameCharacters(appDomainName);
                    appDomainName = appDomainName.Replace(' ', '_');

                    // If the name is empty after cleaning, a random GUID is used as the suffix
                    // instead.
                    formattedFileName = !String.IsNullOrEmpty(appDomainName)
                                            ? SuffixFilename(filename, appDomainName)
                                            : SuffixFilename(filename, Guid.NewGuid().ToString());
                }

                return formattedFileName;
            }
            catch (Exception exception)
            {
                CalriNor.Warning(String.Format("Error formatting filename: {0}", exception.Message));
                return filename;
            }
        }

        /// <summary>
        /// Inserts "_suffix" before the extension and keeps the directory, so "logs\trace.svclog"
        /// with "A" gives "logs\trace_A.svclog". A bare name has an empty directory, which
        /// Path.Combine leaves out.
        /// </summary>
        private static string SuffixFilename(string filename, string suffix)
        {
            var filenameNames = Path.GetFileNameWithoutExtension(filename);
            var fileExtension = Path.GetExtension(filename);
            var result = String.Format("{0}_{1}{2}", filenameNames, suffix, fileExtension);

            var directoryName = Path.GetDirectoryName(filename);
            if (directoryName != null)
                result = Path.Combine(directoryName, result);
            return result;
        }

        /// <summary>
        /// Every write path checks for a pending truncation first. The file is therefore replaced
        /// just before the next record after the cap was passed, never in the middle of a record.
        /// </summary>
        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id,
                                        string message)
        {
            TruncateLogFileIfNecessary();
            base.TraceEvent(eventCache, source, eventType, id, message);
        }

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id)
        {
            TruncateLogFileIfNecessary();
            base.TraceEvent(eventCache, source, eventType, id);
        }

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id,
                                        string format, params object[] args)
        {
            TruncateLogFileIfNecessary();
            base.TraceEvent(eventCache, source, eventType, id, format, args);
        }

        public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id,
                                       object data)
        {
            TruncateLogFileIfNecessary();
            base.TraceData(eventCache, source, eventType, id, data);
        }

        public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id,
                                       params object[] data)
        {
            TruncateLogFileIfNecessary();
            base.TraceData(eventCache, source, eventType, id, data);
        }

        public override void TraceTransfer(TraceEventCache eventCache, string source, int id, string message,
                                           Guid relatedActivityId)
        {
            TruncateLogFileIfNecessary();
            base.TraceTransfer(eventCache, source, id, message, relatedActivityId);
        }

        public override void Write(string message)
        {
            TruncateLogFileIfNecessary();
            base.Write(message);
        }

        public override void WriteLine(string message)
        {
            TruncateLogFileIfNecessary();
            base.WriteLine(message);
        }

        /// <summary>
        /// Reported as not thread-safe, so TraceSource locks on this listener around each call.
        /// </summary>
        public override bool IsThreadSafe
        {
            get { return false; }
        }

        /// <summary>
        /// Only raises the flag. The file is replaced later, outside the Write call that raised the
        /// event.
        /// </summary>
        public virtual void OnMaxFileSizeExceeded()
        {
            TruncateLogFile = true;
        }

        protected virtual void TruncateLogFileIfNecessary()
        {
            lock (_lock)
            {
                if (TruncateLogFile)
                {
                    TruncateLogFile = false;

                    if (_fileAccessor.Exists(LogFileName))
                    {
                        // Closed first because the writer's own handle, which shares only read
                        // access, would block the delete.
                        Writer.Close();

                        try
                        {
                            _fileAccessor.Delete(LogFileName);
                        }
                        catch
                        {
                            // If the file is locked (the service is still running) 
                            // we just carry on writing to the locked file.
                        }

                        // If the delete failed, the new writer appends to the old file and counts
                        // from its length. The next write therefore passes the cap again and
                        // another delete is tried.
                        ConfigureTextWriter();
                    }
                }
            }
        }
        
        /// <summary>
        /// MaxLogFileSize is read in megabytes, so "5" gives 5 × 1048576 = 5242880 bytes. Zero,
        /// negative or non-numeric values keep the 10 MB default.
        /// </summary>
        private void Initialise()
        {
            MaxLogFileSize = DefaultMaxlogFileSize;
            var maxFileSize = 0;
            if (Int32.TryParse(ConfigEditor.GetAppSetting("MaxLogFileSize"), out maxFileSize))
            {
                if (maxFileSize > 0)
                    MaxLogFileSize = maxFileSize * ONEMEGABYTE;
            }

            LogDirectory = ConfigEditor.GetAppSetting("LogDirectory");

            // LogDirectory is used only if it already exists, and only the file-name part is kept.
            // For example, "logs\trace.svclog" with "Archive" becomes "Archive\trace.svclog".
            if (!String.IsNullOrEmpty(LogDirectory))
            {
                if (Directory.Exists(LogDirectory))
                {
                    var fileName = Path.GetFileName(LogFileName);

                    if (!string.IsNullOrEmpty(fileName))
                        LogFileName = Path.Combine(LogDirectory, fileName);
                }
            }

            if (Writer != null)
                Writer.Close();

            ConfigureTextWriter();
        }

        protected void ConfigureTextWriter()
        {
            if (!_fileAccessor.Exists(LogFileName))
            {
                // Check whether the log file can be created under the appropriate write permissions
                try
                {
                    _fileAccessor.Create(LogFileName).Close();
                    _fileAccessor.SetCreationTimeUtc(LogFileName, DateTime.UtcNow);
                    _fileAccessor.Delete(LogFileName);
                }
                catch (Exception exception)
                {
                    CalriNor.Exception(exception);
                }
            }

            // Opens for append with FileShare.Read, so others can read the log while it is being
            // written. The TraceWriter starts counting at the file's current length.
            var traceWriter = new TraceWriter(_fileAccessor.Open(LogFileName, FileMode.Append, FileAccess.Write, FileShare.Read), MaxLogFileSize);
            // Binds the cap to the virtual handler, which subclasses override.
            traceWriter.OnMaxFileSizeExceeded += OnMaxFileSizeExceeded;

            Writer = traceWriter;
        }
    }
}
