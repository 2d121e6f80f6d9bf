/*
 * Guards the local database file with a sibling lock file. The lock file holds this machine's name
 * on its first line and a UTC expiry time on its second. CreateLock writes a new file when none
 * exists, or takes over an existing one that names this machine or has expired. On success it
 * starts a background task that rewrites the expiry ten seconds before each interval ends, until
 * cancelled. DeleteLock cancels that task and removes the file, but only when the file names this
 * machine. The interval in minutes comes from an app setting and falls back to five.
 */
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.API.Common.Utility;
using TalraLio.Client.API.Logging;
using System;
using System.IO;
using System.Text;
using System.Threading;
using TalraLio.Client.Common.Configuration;
using System.Globalization;

namespace TalraLio.Client.API.Data.Connection
{
    internal class DatabaseLockFileManager : IDatabaseLockFileManager
    {
        public const string LockUpdateIntervalConfig = "DatabaseLockIntervalMinutes";
        public const string LocalCacheLockExtension = ".lck";
        /// <summary>
        /// Used when the setting is missing, is not a number, or is zero or below.
        /// </summary>
        public const int DefaultUpdateInterval = 5;

        private readonly IDBPathManager _dbPathManager;
        private readonly IFileAccessor _fileAccessor;
        private readonly IEnvironmentWrapper _environmentWrapper;
        private readonly IDateTimeWrapper _dateTimeWrapper;
        private readonly IConfigEditor _configEditor;
        private readonly ITaskFactory _taskFactory;
        private readonly ICancellationTokenSourceFactory _tokenSourceFactory;
        private readonly ILogger _logger;

        /// <summary>
        /// Set by CreateLock from the data source path; DeleteLock and CheckIfLockIsValid do
        /// nothing while it is null or empty.
        /// </summary>
        private string _lockFilePath;
        /// <summary>
        /// True while an update task is running; it stops CreateLock from starting a second task
        /// and is cleared by DeleteLock.
        /// </summary>
        private bool _initialised;
        private ITaskWrapper _task;
        private CancellationTokenSource _cancellationToken;
        /// <summary>
        /// Guards the assignment of _task, which UpdateLock reads for each delay.
        /// </summary>
        private readonly object _taskLock = new object();

        public DatabaseLockFileManager(IDBPathManager dbPathManager, IFileAccessor fileAccessor, IEnvironmentWrapper environmentWrapper, IDateTimeWrapper dateTimeWrapper, 
                                       IConfigEditor configEditor, ITaskFactory taskFactory, ICancellationTokenSourceFactory tokenSourceFactory, ILogger logger)
        {
            _dbPathManager = dbPathManager ?? throw new ArgumentNullException(nameof(dbPathManager));
            _fileAccessor = fileAccessor ?? throw new ArgumentNullException(nameof(fileAccessor));
            _environmentWrapper = environmentWrapper ?? throw new ArgumentNullException(nameof(environmentWrapper));
            _dateTimeWrapper = dateTimeWrapper ?? throw new ArgumentNullException(nameof(dateTimeWrapper));
            _configEditor = configEditor ?? throw new ArgumentNullException(nameof(configEditor));
            _taskFactory = taskFactory ?? throw new ArgumentNullException(nameof(taskFactory));
            _tokenSourceFactory = tokenSourceFactory ?? throw new ArgumentNullException(nameof(tokenSourceFactory));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public bool CreateLock()
        {
            bool result = false;
            // For example, a data source file cache.db gives a lock file cache.db.lck beside it.
            _lockFilePath = _dbPathManager.GetDataSourcePath() + LocalCacheLockExtension;
            if (!_fileAccessor.Exists(_lockFilePath))
            {
                double updateInterval = GetUpdateInterval();
                // OpenOrCreate with FileShare.Read lets other processes read the new lock while it
                // is being written.
                using (var stream = _fileAccessor.Open(_lockFilePath, FileMode.OpenOrCreate, FileAccess.Write, FileShare.Read))
                {
                    WriteContentToStream(updateInterval, stream);
                }

                result = true;
            }

            // An existing file is taken over only if it names this machine or its expiry has
            // passed; otherwise CreateLock returns false and starts no task.
            if (!result)
            {
                result = CheckIfLockIsValid();
            }

            // A repeat CreateLock on the same instance while the task runs rewrites the file but
            // does not start another update task.
            if (!_initialised && result)
            {
                StartUpdateThread();
            }

            return result;
        }

        private double GetUpdateInterval()
        {
            double updateInterval = 0;
            // TryParse uses the current culture. For example "10" gives 10, while null, "abc", "0"
            // or "-3" all give 5.
            if (!double.TryParse(_configEditor.GetAppSetting(LockUpdateIntervalConfig), out updateInterval) || updateInterval <= 0)
            {
                return DefaultUpdateInterval;
            }
            return updateInterval;
        }

        public bool DeleteLock()
        {
            // The checks short-circuit in order, so the file is opened for the name check only
            // once it is known to exist; a lock naming another machine is left in place.
            if (!string.IsNullOrEmpty(_lockFilePath) && _fileAccessor.Exists(_lockFilePath) && IsMachineNameValid(_lockFilePath))
            {
                // Stops the update task; without this it would keep rewriting a lock this machine
                // has given up.
                _cancellationToken.Cancel();
                _initialised = false;
                _fileAccessor.Delete(_lockFilePath);
                return true;
            }
            return false;
        }

        private bool CheckIfLockIsValid()
        {
            if (!string.IsNullOrEmpty(_lockFilePath))
            {
                double updateInterval = GetUpdateInterval();
                DateTime now = _dateTimeWrapper.UtcNow;
                DateTime? expiryTime = GetExpiryTime(_lockFilePath);
                // Times compare in UTC. A lock written at 12:00 with a 5 minute interval expires
                // at 12:05 and can be taken over from then on. An empty file gives a null expiry,
                // which never counts as expired.
                if (IsMachineNameValid(_lockFilePath) || (expiryTime.HasValue && expiryTime <= now))
                {
                    // Machine names match or the lock has expired, we can replace it.
                    using (Stream newStream = _fileAccessor.Open(_lockFilePath, FileMode.Truncate, FileAccess.Write, FileShare.Read | FileShare.Write | FileShare.Delete))
                    {
                        // The stream was opened with Truncate, so the old name and time are gone
                        // before these bytes are written.
                        WriteContentToStream(updateInterval, newStream);
                    }
                    return true;
                }
            }
            return false;
        }

        private void StartUpdateThread()
        {
            // Created before the task starts, because UpdateLock reads _cancellationToken once the
            // task lock below is released.
            _cancellationToken = _tokenSourceFactory.Create();
            lock (_taskLock)
            {
                _task = _taskFactory.StartNew(UpdateLock, _cancellationToken.Token);
            }

            _initialised = true;
        }

        private void UpdateLock()
        {
            double updateInterval = GetUpdateInterval();
            // Waits until StartUpdateThread has stored the task.
            lock (_taskLock)
            {
            }
            // This run's own source, so a lock created again after a delete does not keep it going.
            var cancellationToken = _cancellationToken;
            while (!cancellationToken.IsCancellationRequested)
            {
                // Waits the interval minus ten seconds. With 5 minutes, the file is rewritten
                // every 4 minutes 50 seconds, each time pushing the expiry to now plus 5 minutes
                // before the previous expiry lapses.
                _task.Delay(TimeSpan.FromMinutes(updateInterval) - TimeSpan.FromSeconds(10), cancellationToken.Token)
                     .Wait();

                // Checked again after waking, so a DeleteLock during the wait does not lead to a
                // write into a removed file.
                if (!cancellationToken.IsCancellationRequested)
                {
                    using (Stream stream = _fileAccessor.Open(_lockFilePath, FileMode.Open, FileAccess.Write, FileShare.Read | FileShare.Write | FileShare.Delete))
                    {
                        WriteContentToStream(updateInterval, stream);
                    }
                }
            }
        }

        private void WriteContentToStream(double lockInterval, Stream stream)
        {
            // The readers also use Encoding.Default, so the written and read bytes match.
            Encoding encoding = System.Text.Encoding.Default;
            string environmentName = _environmentWrapper.MachineName;
            string newLine = Environment.NewLine;
            byte[] data;
            DateTime time = _dateTimeWrapper.UtcNow;
            time = time.AddMinutes(lockInterval);
            // The expiry is formatted with the invariant culture so that GetExpiryTime, which
            // parses with the same culture, reads it back regardless of local settings.
            data = encoding.GetBytes(environmentName + newLine + time.ToString(CultureInfo.InvariantCulture));

            stream.Write(data, 0, data.Length);
        }

        private bool IsMachineNameValid(string lockFilePath)
        {
            using (Stream stream = _fileAccessor.Open(lockFilePath, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Write | FileShare.Delete))
            {
                // The whole file is read with a single call into a buffer sized to the stream's
                // length.
                byte[] buffer = new byte[stream.Length];
                stream.Read(buffer, 0, buffer.Length);
                string content = Encoding.Default.GetString(buffer);
                if (string.IsNullOrEmpty(content))
                {
                    _logger.Error("Database lock file contains no data.");
                    return false;
                }
                // Splitting on each newline character with empty entries removed means a CR LF
                // pair gives no blank line between the name and the time.
                string[] contentLines = content.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                // The comparison is exact and case-sensitive.
                if (contentLines[0] != _environmentWrapper.MachineName)
                {
                    _logger.Error("Database lock machine name doesn't match current machine name: " + contentLines[0]);
                    return false;
                }

                return true;
            }
        }

        private DateTime? GetExpiryTime(string lockFilePath)
        {
            using (Stream stream = _fileAccessor.Open(lockFilePath, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Write | FileShare.Delete))
            {
                byte[] buffer = new byte[stream.Length];
                stream.Read(buffer, 0, buffer.Length);
                string content = Encoding.Default.GetString(buffer);
                // An empty file gives null, which CheckIfLockIsValid treats as not expired.
                if (!string.IsNullOrEmpty(content))
                {
                    string[] contentLines = content.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    return DateTime.Parse(contentLines[1], CultureInfo.InvariantCulture);
                }
                return null;
            }
        }

    }
}
