/*
 * Returns the path of the current OS user's user.config file under AppSettings\<user name> in the
 * root path. It creates the directory if needed and, if the file is absent, writes one holding an
 * empty configuration element. The root is resolved once in the constructor, so a later change to
 * CacheLocation has no effect on this instance.
 */
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.Common.Configuration;
using System.IO;
using System.Text;

namespace TalraLio.Client.API.Common.Utility;

internal sealed class UserSettingsPathHelper : FilePathHelper, IUserSettingsPathHelper
{
    private readonly IEnvironmentWrapper _environmentWrapper;
    private readonly IDirectoryWrapper _directoryWrapper;
    private readonly IFileAccessor _fileAccessor;

    private const string UserSettingsPathFormat = "AppSettings\\{0}";
    private const string UserSettingsFileName = "user.config";

    private readonly string _rootPath;

    public UserSettingsPathHelper(IConfigEditor configEditor, IEnvironmentWrapper environmentWrapper, IDirectoryWrapper directoryWrapper, IFileAccessor fileAccessor ) : base(configEditor)
    {
        _environmentWrapper = environmentWrapper;
        _directoryWrapper = directoryWrapper;
        _fileAccessor = fileAccessor;

        _rootPath = GetRootPath();
    }

    public string GetUserSettingsFilePath()
    {
        // Invalid path characters in the user name become underscores before the name is used as a
        // folder name.
        string sanitisedUserName = SanitisePath(_environmentWrapper.UserName, Path.GetInvalidPathChars());

        string appSettingDirectory = Path.Combine(_rootPath, string.Format(UserSettingsPathFormat, sanitisedUserName));
        if (!_directoryWrapper.Exists(appSettingDirectory))
        {
            _directoryWrapper.CreateDirectory(appSettingDirectory);
        }

        string appSettingFilePath = Path.Combine(appSettingDirectory, UserSettingsFileName);
        // An existing file is left untouched, so settings already saved there survive repeated
        // calls.
        if (!_fileAccessor.Exists(appSettingFilePath))
        {
            var buffer = new StringBuilder();
            buffer.AppendLine(@"<?xml version=""1.0"" encoding=""utf-8"" ?>");
            buffer.AppendLine("<configuration>");
            buffer.AppendLine("</configuration>");

            _fileAccessor.WriteAllText(appSettingFilePath, buffer.ToString());
        }

        return appSettingFilePath;
    }
}
