/*
 * Bit-flag capabilities that combine, e.g. Recording | Playback = 3.
 */
using System;

namespace TalraLio.Client.Devices.Models
{
	[Flags]
	enum Capabilities
	{
		None = 0,
		Recording = 1,
		Playback = 2,
		Control = 4,
		DeviceSync = 8
	}
}
