/*
 * Resolves where the client stores its files. The root comes from the CacheLocation app setting,
 * or is TalraLio\Workflow\Hub under local application data when that setting is empty, whitespace
 * or DEFAULT. Derived helpers build their user-specific paths under this root and use SanitisePath
 * to replace invalid path characters in names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using TalraLio.Client.Common.Configuration;

namespace TalraLio.Client.API.Common.Utility;

internal class FilePathHelper : IPathHelper
{
    protected const string CacheLocationAppSetting = "CacheLocation";
    protected const string CacheLocationAppSettingDefaultValue = "DEFAULT";
    protected const string ClientPath = @"TalraLio\Workflow\Hub";
    protected readonly IConfigEditor _configEditor;

    public FilePathHelper(IConfigEditor configEditor)
    {
        _configEditor = configEditor;
    }

    public virtual string GetRootPath()
    {
        if (!ConfigPathOverriden(out var rootPath))
        {
            // With no override, the root is LocalApplicationData\TalraLio\Workflow\Hub.
            rootPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            rootPath = Path.Combine(rootPath, ClientPath);
        }

        // Normalises forward slashes, so a configured C:/Data becomes C:\Data.
        rootPath = rootPath.Replace('/', '\\');

        return rootPath;
    }

    public virtual string GetClientPath()
    {
        string exeDir = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
        return exeDir.TrimEnd('\\');
    }

    protected string AppendIdentifier(string dataPath, string sanitisedPath)
    {
        // An empty identifier still gets a trailing backslash, so both branches return a path
        // ending in a separator.
        if (string.IsNullOrEmpty(sanitisedPath))
        {
            dataPath += "\\";
        }
        else
        {
            dataPath = Path.Combine(dataPath, sanitisedPath + "\\");
        }
        return dataPath;
    }

    protected string SanitisePath(string originalPath, IEnumerable<char> invalidChars)
    {
        var buf = new StringBuilder(originalPath);

        // Each invalid character that is found is replaced by an underscore at its own position,
        // so the result keeps the input's length.
        foreach (char c in invalidChars)
        {
            int charIndex = originalPath.IndexOf(c);
            if (charIndex != -1)
            {
                buf[charIndex] = '_';
            }
        }

        return buf.ToString();
    }

    protected bool ConfigPathOverriden(out string overridenPath)
    {
        overridenPath = string.Empty;
        string appConfigValue = _configEditor.GetAppSetting<string>(CacheLocationAppSetting, CacheLocationAppSettingDefaultValue);

        // A value equal to DEFAULT in any letter case counts as no override, and a relative value
        // is resolved against local application data.
        if (!string.IsNullOrWhiteSpace(appConfigValue) &&
            !appConfigValue.Equals(CacheLocationAppSettingDefaultValue, StringComparison.OrdinalIgnoreCase))
        {
            overridenPath = SanitisePath(appConfigValue, Path.GetInvalidPathChars());
            if (!Path.IsPathRooted(overridenPath))
            {
                overridenPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), overridenPath);
            }
        }

        return overridenPath != string.Empty;
    }
}
