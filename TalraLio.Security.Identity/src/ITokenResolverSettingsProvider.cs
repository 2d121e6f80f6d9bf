/*
 * Reads named settings as strings, or converted to an IConvertible type with a fallback default.
 */
using System;

namespace TalraLio.Security.Identity
{
    public interface ITokenResolverSettingsProvider
    {
        string GetAppSetting(string settingName);

        T GetAppSetting<T>(string settingName, T defaultValue) where T : IConvertible;
    }
}
