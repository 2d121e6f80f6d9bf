/*
 * Turns selected iManage file ids of the form library!rest into attachment entries. Each entry is
 * either a web link built from the document id or an .nrl file written into a new folder for that
 * call under a temp root. For each id, the library prefix is taken from before the '!' and the
 * document metadata is fetched through the lazily created API communicator. For NRL links, a
 * sanitized, unique file name is chosen and a two-line ASCII file is written. Before each NRL
 * batch, files and folders under the root that are older than one day are deleted, and IO failures
 * during that cleanup are only logged. If any NRL step fails, each file path already recorded is
 * deleted and the error is wrapped in NrlLinkCreationException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TalraLio.Client.AddIns.Attachments.iManage.Api.Interfaces;
using TalraLio.Client.AddIns.Attachments.iManage.Common;
using TalraLio.Diagnostics;

namespace TalraLio.Client.AddIns.Attachments.iManage.UI.Utility
{
    /// <summary>
    /// Wraps any failure in CreateNrlLinks under a fixed message and keeps the cause as the inner
    /// exception.
    /// </summary>
    internal sealed class NrlLinkCreationException : Exception
    {
        public NrlLinkCreationException(Exception innerException)
            : base("The NRL attachment could not be created.", innerException)
        {
        }
    }

    internal class ImanageLinkService : IImanageLinkService
    {
        /// <summary>
        /// Age past which CleanupExpiredNrlArtifacts deletes files and folders directly under the
        /// NRL root.
        /// </summary>
        private static readonly TimeSpan NrlArtifactRetention = TimeSpan.FromDays(1);
        /// <summary>
        /// Read once. SanitizeFileName replaces each of these characters with an underscore.
        /// </summary>
        private static readonly char[] InvalidFileNameChars = Path.GetInvalidFileNameChars();
        private readonly ISettingsProvider _settingsProvider;
        private readonly IUrlProvider _urlProvider;
        private readonly Lazy<IApiCommunicator> _apiCommunicator;
        private readonly IFileSystemWrapper _artifactStore;
        /// <summary>
        /// Optional NRL root. When it is null, GetNrlRootDirectoryPath falls back to a folder under
        /// the temp path.
        /// </summary>
        private readonly string _nrlRootDirectoryPath;

        /// <summary>
        /// Public entry point that works against the real file system through FileSystemWrapper.
        /// </summary>
        public ImanageLinkService(ISettingsProvider settingsProvider,
                                  IUrlProvider urlProvider,
                                  Lazy<IApiCommunicator> apiCommunicator,
                                  string nrlRootDirectoryPath = null)
            : this(settingsProvider, urlProvider, apiCommunicator, new FileSystemWrapper(), nrlRootDirectoryPath)
        {
        }

        /// <summary>
        /// Lets another IFileSystemWrapper be supplied. The root path may be null, but the other
        /// four arguments are required.
        /// </summary>
        internal ImanageLinkService(ISettingsProvider settingsProvider,
                                    IUrlProvider urlProvider,
                                    Lazy<IApiCommunicator> apiCommunicator,
                                    IFileSystemWrapper artifactStore,
                                    string nrlRootDirectoryPath = null)
        {
            _settingsProvider = settingsProvider ?? throw new ArgumentNullException("settingsProvider");
            _urlProvider = urlProvider ?? throw new ArgumentNullException("urlProvider");
            _apiCommunicator = apiCommunicator ?? throw new ArgumentNullException("apiCommunicator");
            _artifactStore = artifactStore ?? throw new ArgumentNullException("artifactStore");
            _nrlRootDirectoryPath = nrlRootDirectoryPath;
        }

        public ImanageFileInfo[] CreateLinks(IEnumerable<string> selectedFileIds)
        {
            var links = new List<ImanageFileInfo>();
            // A null selection gives an empty array rather than an exception.
            var fileIds = selectedFileIds ?? Enumerable.Empty<string>();

            foreach (var fileId in fileIds)
            {
                // An id without a library prefix throws here, which ends the whole call and
                // returns nothing.
                var libraryId = GetLibraryId(fileId);
                var documentInfo = _apiCommunicator.Value.GetDocumentInfo(libraryId, fileId);
                // The link target is built from the document's own Id, not from the input file id:
                // Server + /work/link/d/ + Id.
                links.Add(new ImanageFileInfo(documentInfo.Name, _urlProvider.GetDocumentUrl(documentInfo.Id), documentInfo.Extension));
            }

            return links.ToArray();
        }

        public ImanageFileInfo[] CreateNrlLinks(IEnumerable<string> selectedFileIds)
        {
            var links = new List<ImanageFileInfo>();
            var createdFilePaths = new List<string>();
            var directoryPath = string.Empty;

            try
            {
                // Runs the expired-artifact cleanup and picks a new GUID-named folder, so each
                // call writes into a folder of its own.
                directoryPath = CreateNrlDirectoryPath();
                // Directory.CreateDirectory does nothing if the folder already exists.
                _artifactStore.CreateDirectory(directoryPath);

                var fileIds = selectedFileIds ?? Enumerable.Empty<string>();

                foreach (var fileId in fileIds)
                {
                    var libraryId = GetLibraryId(fileId);
                    var documentInfo = _apiCommunicator.Value.GetDocumentInfo(libraryId, fileId);
                    // CreateNrlLink records the path before writing, so a file whose write fails
                    // is also covered by the rollback below.
                    links.Add(CreateNrlLink(directoryPath, documentInfo, createdFilePaths));
                }
            }
            catch (Exception exception)
            {
                // Any exception triggers this rollback, including a bad id or a failed metadata
                // lookup. The folder for the call is left in place and goes once a later cleanup
                // finds it older than a day.
                foreach (var filePath in createdFilePaths)
                {
                    TryDeleteNrlFile(filePath);
                }

                // Callers only ever see NrlLinkCreationException, with the cause in
                // InnerException.
                throw new NrlLinkCreationException(exception);
            }

            return links.ToArray();
        }

        /// <summary>
        /// Virtual, so it can be overridden. By default the root is &lt;temp&gt;\TalraLio\NRL
        /// unless a root was given.
        /// </summary>
        protected virtual string GetNrlRootDirectoryPath()
        {
            return _nrlRootDirectoryPath ?? Path.Combine(Path.GetTempPath(), "TalraLio", "NRL");
        }

        /// <summary>
        /// Checks all the metadata before touching the disk, then writes a server line followed by
        /// an NRL reference line.
        /// </summary>
        protected virtual void WriteNrlFile(string path, DocumentInfo documentInfo)
        {
            // The document's own server address is preferred over the configured Server. Either
            // one is stripped of its http or https scheme and of trailing slashes.
            var serverAddress = NormalizeServerAddress(
                string.IsNullOrWhiteSpace(documentInfo?.ServerAddress) ?
                _settingsProvider.Server :
                documentInfo.ServerAddress);

            // NormalizeServerAddress returns empty for a leftover scheme or brackets, and that
            // case stops here.
            if (string.IsNullOrWhiteSpace(serverAddress))
            {
                throw new InvalidOperationException("NRL server address is missing.");
            }

            // This null check can come after the server lookup because the ?. above already
            // tolerates null.
            if (documentInfo == null)
            {
                throw new InvalidOperationException("NRL document metadata is missing.");
            }

            if (string.IsNullOrWhiteSpace(documentInfo.LibraryId))
            {
                throw new InvalidOperationException("NRL library ID is missing.");
            }

            // ':' and '!' separate the fields of the reference line, so the library id may contain
            // neither. The server may keep a port colon, as in srv1:8443.
            ValidateNrlMetadata(documentInfo.LibraryId, allowColon: false);
            ValidateNrlMetadata(serverAddress, allowColon: true);

            // Document number and version must be positive. Zero or a negative value is rejected.
            if (documentInfo.DocumentNumber <= 0)
            {
                throw new InvalidOperationException("NRL document number is invalid.");
            }

            if (documentInfo.Version <= 0)
            {
                throw new InvalidOperationException("NRL version is invalid.");
            }

            // The target must be a non-blank path that has a directory part and an .nrl extension,
            // in any letter case.
            if (string.IsNullOrWhiteSpace(path) ||
                !string.Equals(Path.GetExtension(path), ".nrl", StringComparison.OrdinalIgnoreCase) ||
                string.IsNullOrWhiteSpace(Path.GetDirectoryName(path)))
            {
                throw new InvalidOperationException("NRL destination path is invalid.");
            }

            // Example: server srv1, library LIB, number 123 and version 2 give 'srv1' and
            // '!nrtdms:0:!session:srv1:!database:LIB:!document:123,2:', joined by CRLF.
            var content = string.Join("\r\n",
                serverAddress,
                string.Format("!nrtdms:0:!session:{0}:!database:{1}:!document:{2},{3}:",
                    serverAddress,
                    documentInfo.LibraryId,
                    documentInfo.DocumentNumber,
                    documentInfo.Version));

            // Any character above 127 is rejected up front, because the default store writes ASCII
            // and would alter it.
            if (content.Any(character => character > 127))
            {
                throw new InvalidOperationException("NRL metadata is not ASCII.");
            }

            try
            {
                _artifactStore.WriteAllText(path, content);
            }
            catch
            {
                // A partial file from a failed write is removed first. The bare throw then
                // rethrows the original exception with its stack trace.
                TryDeleteNrlFile(path);
                throw;
            }
        }

        /// <summary>
        /// Virtual deletion hook. TryDeleteNrlFile calls it when rolling back.
        /// </summary>
        protected virtual void DeleteNrlFile(string path)
        {
            _artifactStore.DeleteFile(path);
        }

        /// <summary>
        /// Failures of any type are only traced, so a failed cleanup never replaces the error being
        /// handled.
        /// </summary>
        private void TryDeleteNrlFile(string path)
        {
            try
            {
                DeleteNrlFile(path);
            }
            catch (Exception exception)
            {
                DiagnosticsTrace.Warning($"ImanageLinkService: failed to clean up NRL file '{path}'. {exception.GetType().Name}: {exception.Message}");
            }
        }

        private ImanageFileInfo CreateNrlLink(string directoryPath, DocumentInfo documentInfo, ICollection<string> createdFilePaths)
        {
            // Null metadata is rejected before a path is chosen, so nothing is added to
            // createdFilePaths.
            if (documentInfo == null)
            {
                throw new InvalidOperationException("NRL document metadata is missing.");
            }

            var fileName = CreateNrlFileName(directoryPath, documentInfo);
            var filePath = Path.Combine(directoryPath, fileName);

            // The path is recorded before the write, so a failed write still ends up in the
            // rollback list.
            createdFilePaths.Add(filePath);
            WriteNrlFile(filePath, documentInfo);

            // The entry's name is the file name with its extension, and its location is the full
            // path.
            return new ImanageFileInfo(fileName, filePath, ".nrl");
        }

        private string CreateNrlDirectoryPath()
        {
            var rootDirectoryPath = GetNrlRootDirectoryPath();

            // Cleanup runs on the root before the new folder is named, so old folders are removed
            // on the next NRL request.
            CleanupExpiredNrlArtifacts(rootDirectoryPath);

            // Format N gives 32 hex digits with no hyphens.
            return Path.Combine(rootDirectoryPath, Guid.NewGuid().ToString("N"));
        }

        private static string NormalizeServerAddress(string serverAddress)
        {
            var normalized = (serverAddress ?? string.Empty).Trim();

            if (normalized.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                normalized = normalized.Substring("https://".Length);
            }
            else if (normalized.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
            {
                normalized = normalized.Substring("http://".Length);
            }

            // TrimEnd removes every trailing slash, not just the last one.
            normalized = normalized.TrimEnd('/');

            if (normalized.IndexOf("://", StringComparison.Ordinal) >= 0 || normalized.IndexOfAny(new[] { '[', ']' }) >= 0)
            {
                return string.Empty;
            }

            return normalized;
        }

        /// <summary>
        /// Rejects control characters, whitespace and '!', and also ':' unless allowColon is true.
        /// An empty value passes, so callers check for blank values first.
        /// </summary>
        private static void ValidateNrlMetadata(string value, bool allowColon)
        {
            var containsInvalidCharacter = value.Any(character =>
                char.IsControl(character) ||
                char.IsWhiteSpace(character) ||
                character == '!' ||
                (!allowColon && character == ':'));

            if (containsInvalidCharacter)
            {
                throw new InvalidOperationException("NRL metadata contains invalid characters.");
            }
        }

        /// <summary>
        /// Example: the name 'Q3: Report.' becomes 'Q3_ Report.nrl'. If that file already exists in
        /// the folder, a GUID suffix is added and the check repeats until a free name is found.
        /// </summary>
        private string CreateNrlFileName(string directoryPath, DocumentInfo documentInfo)
        {
            var sanitizedName = SanitizeFileName(documentInfo.Name);

            // Null names, and names that trim away entirely (only spaces and dots), fall back to
            // 'link'.
            if (string.IsNullOrWhiteSpace(sanitizedName))
            {
                sanitizedName = "link";
            }

            var fileName = sanitizedName + ".nrl";

            while (_artifactStore.FileExists(Path.Combine(directoryPath, fileName)))
            {
                fileName = sanitizedName + "_" + Guid.NewGuid().ToString("N") + ".nrl";
            }

            return fileName;
        }

        /// <summary>
        /// Only the direct children of the root are checked. A loose file is judged by its own
        /// write time, and a subfolder by the folder's write time and then deleted recursively.
        /// </summary>
        private void CleanupExpiredNrlArtifacts(string rootDirectoryPath)
        {
            if (!_artifactStore.DirectoryExists(rootDirectoryPath))
            {
                return;
            }

            // Example: at 10:00 UTC today, anything last written before 10:00 UTC yesterday is
            // deleted.
            var cutoffUtc = DateTime.UtcNow.Subtract(NrlArtifactRetention);

            // Enumeration failures of the kinds IsNrlCleanupException accepts are traced and
            // skipped. Other exceptions reach CreateNrlLinks, which wraps them.
            try
            {
                foreach (var filePath in _artifactStore.EnumerateFiles(rootDirectoryPath))
                {
                    TryDeleteExpiredNrlFile(filePath, cutoffUtc);
                }
            }
            catch (Exception exception) when (IsNrlCleanupException(exception))
            {
                DiagnosticsTrace.Warning($"CleanupExpiredNrlArtifacts: failed to enumerate files in '{rootDirectoryPath}'. {exception.Message}");
            }

            try
            {
                foreach (var directoryPath in _artifactStore.EnumerateDirectories(rootDirectoryPath))
                {
                    TryDeleteExpiredNrlDirectory(directoryPath, cutoffUtc);
                }
            }
            catch (Exception exception) when (IsNrlCleanupException(exception))
            {
                DiagnosticsTrace.Warning($"CleanupExpiredNrlArtifacts: failed to enumerate directories in '{rootDirectoryPath}'. {exception.Message}");
            }
        }

        /// <summary>
        /// Example: 'LIB1!12345' gives 'LIB1'. Blank ids, ids without '!' and ids starting with '!'
        /// throw.
        /// </summary>
        private static string GetLibraryId(string fileId)
        {
            if (string.IsNullOrWhiteSpace(fileId))
            {
                throw new InvalidOperationException("Invalid iManage file ID.");
            }

            var separatorIndex = fileId.IndexOf('!');

            if (separatorIndex <= 0)
            {
                throw new InvalidOperationException($"Invalid iManage file ID '{fileId}'.");
            }

            return fileId.Substring(0, separatorIndex);
        }

        private void TryDeleteExpiredNrlFile(string filePath, DateTime cutoffUtc)
        {
            try
            {
                // A file that no longer exists is skipped rather than deleted.
                if (_artifactStore.FileExists(filePath) && _artifactStore.GetLastWriteTimeUtc(filePath) < cutoffUtc)
                {
                    _artifactStore.DeleteFile(filePath);
                }
            }
            catch (Exception exception) when (IsNrlCleanupException(exception))
            {
                DiagnosticsTrace.Warning($"CleanupExpiredNrlArtifacts: failed to delete file '{filePath}'. {exception.Message}");
            }
        }

        private void TryDeleteExpiredNrlDirectory(string directoryPath, DateTime cutoffUtc)
        {
            try
            {
                // The folder's own last write time decides, and a folder past the cutoff is
                // removed together with its contents.
                if (_artifactStore.GetLastWriteTimeUtc(directoryPath) < cutoffUtc)
                {
                    _artifactStore.DeleteDirectory(directoryPath);
                }
            }
            catch (Exception exception) when (IsNrlCleanupException(exception))
            {
                DiagnosticsTrace.Warning($"CleanupExpiredNrlArtifacts: failed to delete directory '{directoryPath}'. {exception.Message}");
            }
        }

        /// <summary>
        /// DirectoryNotFoundException and FileNotFoundException derive from IOException, so in
        /// effect this accepts IOException or UnauthorizedAccessException.
        /// </summary>
        private static bool IsNrlCleanupException(Exception exception)
        {
            return exception is IOException ||
                exception is UnauthorizedAccessException ||
                exception is DirectoryNotFoundException ||
                exception is FileNotFoundException;
        }

        /// <summary>
        /// Maps each invalid file-name character to '_', then trims whitespace at both ends and any
        /// trailing dots. Null becomes empty.
        /// </summary>
        private static string SanitizeFileName(string fileName)
        {
            return new string((fileName ?? string.Empty)
                .Select(character => Array.IndexOf(InvalidFileNameChars, character) < 0 ? character : '_')
                .ToArray()).Trim().TrimEnd('.');
        }
    }
}
