/*
 * Internal seam over System.Configuration that exposes its AppSettingsSection and untyped section
 * lookups.
 */
using System.Configuration;

namespace TalraLio.Services.Common.Configuration
{
	internal interface IConfigurationWrapper
	{
		AppSettingsSection AppSettings { get; }

		object GetSection(string sectionName);
	}
}
