using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.Common.Configuration;
using System.Text.RegularExpressions;
using System.IO;

namespace TalraLio.Client.API.Common.Utility;

/// <summary>
/// Builds per-user dictation paths relative to the root, and claims file names by creating empty
/// placeholder files.
/// </summary>
internal sealed class DictationPathHelper : FilePathHelper, IDictationPathHelper
{
    private readonly IDateTimeWrapper _dateTimeWrapper;
    private readonly IFileAccessor _fileAccessor;
    private readonly IDirectoryWrapper _directoryWrapper;

    private const string DictationPathFormat = "Dictations\\{0}\\{1}";
    private const string WorkingDirectoryPathFormat = "WorkingDirectory\\{0}";
    /// <summary>
    /// Year, hour, minute and second, unpadded. At 14:05:09 the name is "{year}_14.5.9_A0000000"
    /// plus the extension.
    /// </summary>
    private const string FileFormat = "{0}_{1}.{2}.{3}_A0000000";

    private static readonly object _fileNameIncrementLock = new object();
    private readonly string _rootPath;

    public DictationPathHelper(IConfigEditor configEditor, IDateTimeWrapper dateTimeWrapper, IFileAccessor fileAccessor, IDirectoryWrapper directoryWrapper) : base(configEditor)
    {
        _dateTimeWrapper = dateTimeWrapper;
        _fileAccessor = fileAccessor;
        _directoryWrapper = directoryWrapper;
        // Read once here, so later changes to the cache location setting are not picked up by this
        // instance.
        _rootPath = GetRootPath();
    }

    public string GetDictationFilePath(string userName)
    {
        lock (_fileNameIncrementLock)
        {
            string path = BuildFilePath(userName, ".selmeria");

            // The empty file reserves the name, so a later call finds it and moves on to the next
            // number.
            CreateEmptyPlaceholderFile(path);

            return path;
        }
    }

    public string GetAuxiliaryFilePath(string userName, string fileName)
    {
        // Only the extension of fileName is used. No placeholder is created, so the name is not
        // reserved.
        return BuildFilePath(userName, Path.GetExtension(fileName));
    }

    public string GetWorkingDirectoryPath(string userName)
    {
        // Sanitise userName to guard against any characters not accessible
        // with WINDOWS...i.e. prevent illegal characters from being used.
        userName = userName ?? "";
        userName = SanitisePath(userName, Path.GetInvalidPathChars());

        // Working Directory will be relative to the root path.
        string workingDirectoryFullPath = Path.Combine(_rootPath, string.Format(WorkingDirectoryPathFormat, userName));

        // Check directory exists and create if needed.
        CreateDirectoryIfNeeded(workingDirectoryFullPath);

        // Unlike BuildDirectoryPath, this returns the path combined with the root.
        return workingDirectoryFullPath;
    }

    public string IncrementFileIfRequired(string path, string fileExtension = null)
    {

        if (string.IsNullOrEmpty(fileExtension))
        {
            fileExtension = Path.GetExtension(path);
        }

        bool fileExists = true;
        int fileNumber = 0;

        // The lock is static, so it serialises numbering across all instances in the process.
        lock(_fileNameIncrementLock)
        {
            while (fileExists)
            {
                // path stays relative, and only the existence check uses the rooted form.
                string fullPath = Path.Combine(_rootPath, path);
                fileNumber++;

                if (_fileAccessor.Exists(fullPath))
                {
                    string fileNumberString = fileNumber.ToString();

                    // Overwrites as many characters before the extension as fileNumber has digits.
                    // For example, "_A0000000.selmeria" becomes "_A0000001.selmeria" on pass 1 and
                    // "_A0000010.selmeria" on pass 10.
                    path = Regex.Replace(path, ".{" + fileNumberString.Length + "}\\" + fileExtension + "$", fileNumberString + fileExtension);
                }
                else
                {
                    fileExists = false;
                }
            }
        }

        return path;
    }

    public string BuildFileName(string fileExtension)
    {
        var date = _dateTimeWrapper.Now;

        // Only year, hour, minute and second are used. Files of the same second share a base name
        // and are separated by IncrementFileIfRequired.
        string fileName = string.Format(FileFormat, date.Year, date.Hour, date.Minute, date.Second);

        return fileName + fileExtension;
    }

    public void DeleteFile(string path, bool isPathAbsolute)
    {
        // Relative paths are resolved against the root path.
        string fullPath = isPathAbsolute ? path : Path.Combine(_rootPath, path);
        _fileAccessor.Delete(fullPath);
    }

    private string BuildFilePath(string userName, string fileExtension)
    {
        string directory = BuildDirectoryPath(userName);
        string path = Path.Combine(directory, BuildFileName(fileExtension));
        path = IncrementFileIfRequired(path, fileExtension);

        return path;
    }

    private string BuildDirectoryPath(string userName)
    {
        // Sanitise userName to guard against any characters not accessible
        // with WINDOWS...i.e. prevent illegal characters from being used.
        userName = userName ?? "";
        userName = SanitisePath(userName, Path.GetInvalidPathChars());

        // Directory will be relative to the root path.
        string relativePath = string.Format(DictationPathFormat, userName, _dateTimeWrapper.Now.DayOfYear);

        // Append directory information.
        string fullPath = Path.Combine(_rootPath, relativePath);

        // Check directory exists and create if needed.
        CreateDirectoryIfNeeded(fullPath);

        // Returns the relative path, while the directory itself is created under the root.
        return relativePath;
    }

    private void CreateDirectoryIfNeeded(string fullPath)
    {
        if (!_directoryWrapper.Exists(fullPath))
        {
            _directoryWrapper.CreateDirectory(fullPath);
        }
    }

    private void CreateEmptyPlaceholderFile(string path)
    {
        // The placeholder path needs just a relative path
        string placeHolderPath = Path.Combine(_rootPath, path);

        if (!_fileAccessor.Exists(placeHolderPath))
        {
            // Creates the file and disposes the stream at once, leaving it empty.
            using (_fileAccessor.Create(placeHolderPath))
            {

            }
        }
    }
}
