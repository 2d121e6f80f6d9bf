/*
 * Reads app settings as strings or as IConvertible values with a default, and reads typed
 * sections.
 */
using System;

namespace TalraLio.Services.Common.Configuration
{
	public interface IAppSettingsProvider
	{
		string GetAppSetting(string settingName);

		T GetAppSetting<T>(string settingName, T defaultValue) where T : IConvertible;

		T GetSection<T>(string sectionName) where T : class;
	}
}
