/*
 * Declares typed setting lookup by key with a caller-supplied default, T being IConvertible.
 */
namespace TalraLio.Client.Logging
{
    using System;

    internal interface IAppSettingsProvider
    {
        T GetAppSetting<T>(string key, T defaultValue) where T : IConvertible;
    }
}
