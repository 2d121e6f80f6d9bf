/*
 * Key-value user setting with an id and a raw integer Type code.
 */
using System;

namespace TalraLio.Client.API.Model
{
	public class UserSetting
	{
		public Guid Id { get; set; }

		public string SettingKey { get; set; }

		public string SettingValue { get; set; }

		public int Type { get; set; }
	}
}
