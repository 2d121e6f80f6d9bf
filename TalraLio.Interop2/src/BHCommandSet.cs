/*
 * Declares the configuration record that the sound-device manager, terminal configuration and
 * stream-manager COM classes read and write through ref CONFIGURATION_DATA parameters. The native
 * side reads it by position, so field order, field types and packing are all part of the contract.
 */
using System.Runtime.InteropServices;
using TalraLio;

namespace TalraLio.Interop2
{
	/// <summary>
	/// Sequential layout with Pack=4 keeps declaration order and aligns no field past 4 bytes. The
	/// 22 ints before RecordingDeviceNames fill 88 bytes, so that first string starts at offset 88,
	/// and adding, removing or reordering any field moves every offset after it.
	/// </summary>
	[StructLayoutAttribute(LayoutKind.Sequential, Pack=4)]
	public struct CONFIGURATION_DATA
	{
		public int AutoBackspace;
		public int PlaybackDevice;
		public int PlaybackVolume;
		public int PlaybackRangeMin;
		public int PlaybackRangeMax;
		public int PlaybackSpeed;
		public int PlaybackSpeedRangeMin;
		public int PlaybackSpeedRangeMax;
		public int MasterVolume;
		public int MasterRangeMin;
		public int MasterRangeMax;
		public int RecordingDevice;
		public int RecordingVolume;
		public int RecordingRangeMin;
		public int RecordingRangeMax;
		public int VORThreshhold;
		public int VORRangeMin;
		public int VORRangeMax;
		public int WindingSpeed;
		public int WindingSpeedRangeMin;
		public int WindingSpeedRangeMax;
		public int Options;
		/// <summary>
		/// Each BStr field marshals as a pointer to a BSTR, so a null string goes across as a null
		/// pointer.
		/// </summary>
		[MarshalAsAttribute(UnmanagedType.BStr)]public string RecordingDeviceNames;
		[MarshalAsAttribute(UnmanagedType.BStr)]public string PlaybackDeviceNames;
		[MarshalAsAttribute(UnmanagedType.BStr)]public string RecordingFormats;
		[MarshalAsAttribute(UnmanagedType.BStr)]public string AudioFormats;
		[MarshalAsAttribute(UnmanagedType.BStr)]public string SelectedQuality;
		[MarshalAsAttribute(UnmanagedType.BStr)]public string ControlDevices;
		[MarshalAsAttribute(UnmanagedType.BStr)]public string ControlComponents;
		[MarshalAsAttribute(UnmanagedType.BStr)]public string SelectedDevice;
		[MarshalAsAttribute(UnmanagedType.BStr)]public string SerialPort;
		[MarshalAsAttribute(UnmanagedType.BStr)]public string RecordingDeviceName;
		[MarshalAsAttribute(UnmanagedType.BStr)]public string PlaybackDeviceName;
		public int SelectAudioDeviceByName;
		public int FP_LButton;
		public int FP_RButton;
		public int FP_TButton;
		public int SM_EOL;
		public uint MouseClickTime;
		[MarshalAsAttribute(UnmanagedType.BStr)]public string MicrophoneBoostText;
		public int MicrophoneBoost;
		public int AutoSwitchSR;
		public uint CitrixConfiguration;
		public int PlayMonkeyChatter;
		public int SoundDeviceBufferSize;
		public int FilterConfig;
		public int GraphicEqualizer;
		[MarshalAsAttribute(UnmanagedType.BStr)]
		public string ControlDeviceSpecificInfo;
	}



}
