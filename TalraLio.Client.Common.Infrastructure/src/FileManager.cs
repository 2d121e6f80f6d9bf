/*
 * Copies, caches, downloads, renames and inspects files by combining a local file accessor for
 * disk work with the session's file and security services for reads and transfers. Copies to the
 * temp folder or to a chosen folder first sanitize and shorten the name, can pick a unique name,
 * and then stream the source through the file service's reader on a background task while
 * reporting percentage progress. Cache and download calls each create a fresh cancellation token
 * and keep it in a shared field so CancelTransfer can reach it. When the call ends, the field is
 * cleared only if no newer transfer has replaced it.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
// ReSharper disable once RedundantUsingDirective
using TalraLio.Client.Common.Infrastructure.Threading;
using TalraLio.Client.Common.Infrastructure.Wrappers;
using TalraLio.Client.API.Common.Wrappers;
using System;
using System.IO;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;
using IServiceProvider = TalraLio.Client.API.IServiceProvider;

namespace TalraLio.Client.Common.Infrastructure
{
    public class FileManager : IFileManager
    {
        /// <summary>
        /// Chunk size for each read and write in CopyFileAsync.
        /// </summary>
        public const int DefaultBufferSize = 4096;
        private readonly ICancellationTokenProvider _cancellationTokenProvider;
        private readonly IFileService _fileService;
        private readonly IFileAccessor _fileAccessor;
        private readonly ISecurityService _securityService;
        private readonly SiteData _siteData;
        /// <summary>
        /// Token of the most recently started cache or download transfer, or null when none is
        /// running; CancelTransfer reads it.
        /// </summary>
        private ICancellationToken _cancellationToken;
        private IFileUtilitiesWrapper _fileUtilities;
        // This is the maximum length of a path+filename. This is arbitrary and not a hard limit, but does prevent infuriating
        // messages about long file names.
        private const int MaxFileLength = 240;

        public FileManager(ISession session, IFileAccessor fileAccessor, ICancellationTokenProvider cancellationTokenProvider, IFileUtilitiesWrapper fileUtilities)
        {
            if (session == null) throw new ArgumentNullException(nameof(session));
            _cancellationTokenProvider = cancellationTokenProvider ?? throw new ArgumentNullException(nameof(cancellationTokenProvider));
            _fileAccessor = fileAccessor ?? throw new ArgumentNullException(nameof(fileAccessor));
            _fileUtilities = fileUtilities ?? throw new ArgumentNullException(nameof(fileUtilities));

            // The security service must be resolved before GetSiteData is called below. The site
            // data fetched here is reused for every OpenRead and CopyFileAsync call.
            _securityService = session.GetService<ISecurityService>();
            _fileService = session.GetService<IFileService>();
            _siteData = _securityService.GetSiteData();
        }

        public async Task<string> CopyToTempAsync(string sourceFilePath, string fileName, IProgress<int> progressReport)
        {
            // A fresh random folder lets two copies with the same file name sit in temp without
            // overwriting each other.
            string path = Path.Combine(_fileAccessor.GetTempPath(), _fileAccessor.GetRandomFileName());
            _fileAccessor.EnsureDirectoryExists(path); // Creates random folder in TempPath folder

            fileName = _fileUtilities.ReplaceIllegalFileNameCharacters(fileName);
            // The name gets what remains of the 240-character budget after the folder and its
            // separator. For example, a 40-character folder leaves 240 - 41 = 199 characters for
            // the name.
            fileName = EnsureValidFileName(fileName, MaxFileLength - (path.Length + 1));

            string documentFilePath = Path.Combine(
                path,
                fileName);
            return await CopyFileAsync(sourceFilePath, documentFilePath, progressReport);
        }

        /// <summary>
        /// Returns the name unchanged when it fits. Otherwise it cuts the stem so that stem plus
        /// extension is exactly maxLength. With maxLength 199 and a 250-character name ending
        /// ".docx", the result is the first 194 characters plus ".docx".
        /// </summary>
        private string EnsureValidFileName(string filename, int maxLength)
        {
            if (filename.Length <= maxLength)
                return filename;

            string extension = _fileAccessor.GetExtension(filename);
            // When even the extension alone would not fit, there is no stem length that works, so
            // the path is rejected.
            if (extension.Length >= maxLength)
                throw new PathTooLongException();

            return filename.Substring(0, maxLength - extension.Length) + extension;
        }

        public async Task<string> CopyToPathAsync(string sourceFilePath, string selectedPath, string fileName, IProgress<int> progressReport, bool makeNameUnique = false)
        {
            // Relative paths are resolved against the current directory, so the length budget
            // below is measured on the full path.
            string directoryPath = Path.GetFullPath(selectedPath);
            _fileAccessor.EnsureDirectoryExists(directoryPath);

            fileName = _fileUtilities.ReplaceIllegalFileNameCharacters(fileName);
            fileName = EnsureValidFileName(fileName, MaxFileLength - (directoryPath.Length + 1));

            string outputFilePath = Path.Combine(directoryPath, fileName);

            // Without makeNameUnique, an existing file at this path is passed to CreateFile as is.
            if (makeNameUnique && _fileAccessor.Exists(outputFilePath))
            {
                outputFilePath = CreateUniqueFileName(directoryPath, outputFilePath);
            }

            return await CopyFileAsync(sourceFilePath, outputFilePath, progressReport);
        }

        public async Task<string> CopyToCacheAsync(string filePath, IProgress<int> progressReport)
        {
            string newFile = string.Empty;

            // The token is published before awaiting, so CancelTransfer can stop this copy while
            // it runs.
            ICancellationToken token = _cancellationTokenProvider.CreateToken();
            _cancellationToken = token;
            try
            {
                // Site data is fetched again for each transfer, rather than using the value cached
                // in the constructor.
                SiteData siteData = _securityService.GetSiteData();
                    newFile = await _fileService.CopyFileLocalAsync(filePath, siteData, progressReport, token.Token);
            }
            finally
            {
                // A transfer started later may have replaced the field; clearing it here would
                // leave that newer transfer impossible to cancel. The local token is disposed in
                // either case.
                if (ReferenceEquals(_cancellationToken, token))
                {
                    _cancellationToken = null;
                }
                token.Dispose();
            }

            return newFile;
        }

        public async Task<string> CopyToCacheAsync(Stream fileStream, string fileName, IProgress<int> progressReport)
        {
            string newFile = string.Empty;

            ICancellationToken token = _cancellationTokenProvider.CreateToken();
            _cancellationToken = token;
            try
            {
                SiteData siteData = _securityService.GetSiteData();
                newFile = await _fileService.CopyFileLocalAsync(fileStream, fileName, siteData, progressReport, token.Token);
            }
            finally
            {
                if (ReferenceEquals(_cancellationToken, token))
                {
                    _cancellationToken = null;
                }
                token.Dispose();
            }

            return newFile;
        }

        public async Task<string> DownloadFileAsync(Guid fileId, short version, IProgress<int> progressReport, bool isReadOnly = false)
        {
            var newFile = string.Empty;

            ICancellationToken token = _cancellationTokenProvider.CreateToken();
            _cancellationToken = token;
            try
            {
                var siteData = _securityService.GetSiteData();
                // isReadOnly only selects which file-service download method runs; token handling
                // is the same as in the cache copies.
                newFile = isReadOnly
                    ? await _fileService.DownloadReadonlyFileAsync(fileId, version, siteData, progressReport, token.Token, false)
                    : await _fileService.DownloadFileAsync(fileId, version, siteData, progressReport, token.Token, false);
            }
            finally
            {
                if (ReferenceEquals(_cancellationToken, token))
                {
                    _cancellationToken = null;
                }
                token.Dispose();
            }

            return newFile;
        }

        public void CancelTransfer()
        {
            // Affects only the transfer whose token is currently stored; it does nothing when no
            // cache or download is in progress.
            _cancellationToken?.Cancel();
        }

        public string RenameFile(string path, string newFileName)
        {
            var directory = Path.GetDirectoryName(path);

            var newPath = Path.Combine(directory, newFileName);
            // An existing other file at the target name is deleted first, so the rename replaces it
            // instead of failing.
            if (!string.Equals(path, newPath, StringComparison.OrdinalIgnoreCase) && _fileAccessor.Exists(newPath))
            {
                // The comparison ignores case, so renaming "a.txt" to "A.TXT" does not delete the
                // file being renamed, even though Exists would find it at the new name.
                _fileAccessor.Delete(newPath);
            }

            _fileAccessor.Move(path, newPath);

            return newPath;
        }

        public IAttachmentReader OpenRead(string filePath)
        {
            // Uses the site data captured at construction.
            return _fileService.OpenRead(filePath, _siteData);
        }


        public void SetReadOnlyAttribute(string path)
        {
            // The new flag is ORed into the current attributes, so flags such as Hidden or Archive
            // are kept.
            FileAttributes attributes = _fileAccessor.GetAttributes(path);

            _fileAccessor.SetAttributes(path, attributes | FileAttributes.ReadOnly);
        }

        /// <summary>
        /// Check whether file exists or not
        /// </summary>
        /// <param name="filePath">Specify file path </param>
        /// <returns>true if the file exists; otherwise, false.</returns>
        public bool FileExists(string filePath)
        {
           return _fileAccessor.Exists(filePath);
        }

        /// <summary>
        /// Check whether the path refers to a directory.
        /// </summary>
        /// <param name="filePath">Specify file path </param>
        /// <returns>TRUE if the path is a directory; otherwise, FALSE.</returns>
        public bool IsDirectory(string filePath)
        {
            // The attributes of the full path are tested for the Directory flag.
            return (_fileAccessor.GetAttributes(Path.GetFullPath(filePath))).HasFlag(FileAttributes.Directory);
        }
    
        public string CreateShortcutFile(string shortcutFilePath, string targetPath, bool makeNameUnique = false)
        {
            if (makeNameUnique && _fileAccessor.Exists(shortcutFilePath))
            {
                shortcutFilePath = CreateUniqueFileName(Path.GetDirectoryName(shortcutFilePath), shortcutFilePath);
            }

            // Writes a two-line Internet shortcut whose URL entry is the target path exactly as
            // given.
            _fileAccessor.WriteAllText(shortcutFilePath, "[InternetShortcut]\r\nURL=" + targetPath);

            return shortcutFilePath;
        }

        private Task<string> CopyFileAsync(string sourceFilePath, string outputFilePath, IProgress<int> progressReport)
        {
            // The copy loop runs on a thread-pool task, so the caller's thread is not blocked by
            // the reads and writes.
            return Task.Run(() =>
            {
                int progress = 0;
                int progressTransferred = 0;
                // Both the written file and the returned value carry the long-path prefix, so
                // callers receive the prefixed form.
                string path = AddPrefixForLongFilePathSupport(outputFilePath);

                using (IAttachmentReader reader = _fileService.OpenRead(sourceFilePath, _siteData))
                {
                    using (Stream writer = _fileAccessor.CreateFile(path))
                    {
                        // The total used for percentages is the size of the source file as the
                        // accessor reports it.
                        long fileLength = _fileAccessor.FileSize(sourceFilePath);
                        var buffer = new byte[DefaultBufferSize];
                        int read;
                        while ((read = reader.Read(buffer, 0, DefaultBufferSize)) > 0)
                        {
                            writer.Write(buffer, 0, read);
                            progressTransferred += read;
                            // A zero-length file gives no percentage, which avoids dividing by
                            // zero; no progress is reported for it.
                            if (fileLength > 0)
                            {
                                // Convert.ToInt32 rounds to the nearest whole number. With a
                                // 10,000-byte file, the first 4096-byte chunk gives 40.96,
                                // reported as 41, and the second gives 81.92, reported as 82.
                                int percentage = Convert.ToInt32((Convert.ToDouble(progressTransferred) / Convert.ToDouble(fileLength)) * 100);
                                // A percentage is reported only when it differs from the last one,
                                // so many small chunks that round to the same value cause one
                                // report.
                                if (progress != percentage)
                                {
                                    progressReport.Report(percentage);
                                    progress = percentage;
                                }
                            }
                        }
                    }
                }
                return path;
            });
        }

        /// <summary>
        /// If a file with the same path+filename exists in the selected directory, modify the filename by appending
        /// a bracketd number, then test until a non-existant filename is found. Finding a unique filename is not
        /// thread safe; will depend on the file system and system locale.
        /// </summary>
        /// <param name="directoryPath"></param>
        /// <param name="outputFilePath"></param>
        /// <returns></returns>
        private string CreateUniqueFileName(string directoryPath, string outputFilePath)
        {
            // Numbering starts at 1 and the name is rebuilt from the original stem each time. If
            // "report.pdf" and "report (1).pdf" exist, the loop returns "report (2).pdf".
            string newFilename;
            int modifier = 1;
            string extension = Path.GetExtension(outputFilePath);
            string justFilename = Path.GetFileNameWithoutExtension(outputFilePath);
            do
            {
                newFilename = string.Format("{0} ({1}){2}", justFilename, modifier, extension);
                outputFilePath = Path.Combine(directoryPath, newFilename);
                modifier++;
            } while (_fileAccessor.Exists(outputFilePath));

            return outputFilePath;
        }

        /// <summary>
        /// Support for long paths that exceed 260 characters. Prefix \\?\ allows path to be longer than 260.
        /// </summary>
        /// <param name="filePath">filePath of a document</param>
        /// <returns>the path with the long path prefix</returns>
        private string AddPrefixForLongFilePathSupport(string filePath)
        {
            // This method will add the escape characters: (Drive letter path), and, (Network path)
            // i.e. for \\?\Server\Sharename\List of all folders style, for example, \\?\C:\XXX\XXX\XXX\XXXX.xls
            const string pathPrefix = "\\\\?\\";
            // An already-prefixed path is returned unchanged, so the prefix is never added twice.
            if (!filePath.StartsWith(pathPrefix))
            {
                // A UNC path such as \\server\share\a.doc loses one leading backslash and becomes
                // \\?\UNC\server\share\a.doc.
                if (filePath.StartsWith("\\\\"))
                {
                    // will result in the "path prefix" for a unc path such as: \\?\UNC\
                    return pathPrefix + "UNC" + filePath.Substring(1);
                }
                else
                {
                    // will result in the "path prefix" for a path which starts with something like c:\
                    return pathPrefix + filePath;
                }
            }
            return filePath;
        }
    }
}
