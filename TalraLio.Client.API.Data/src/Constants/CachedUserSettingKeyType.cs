namespace TalraLio.Client.API.Data.Constants
{
    /// <summary>
    /// The value type of a cached user setting (UserSetting.Type), as the settings worker reads it back through
    /// <see cref="SettingDataType"/>.
    /// </summary>
    public enum CachedUserSettingKeyType
    {
        Int = SettingDataType.Int,
        Boolean = SettingDataType.Bool,
        String = SettingDataType.String,
    }
}
