/*
 * Declares the COM interop surface: the CONFIGURATION_DATA struct exchanged with the native
 * configuration helper, and the IBHCommsProtocol and IBHConfigurationHelper2 interfaces. Callers
 * read or fill the struct by reference through GetConfiguration and SetConfiguration, and push
 * single changes with InteractiveUpdate. Because these types mirror native definitions, their
 * layout, order and identifiers cannot change on the managed side alone.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TalraLio.Interop2
{
    /// <summary>
    /// Sequential layout with 4-byte packing makes the field order and alignment match the native
    /// struct; inserting, removing or reordering fields shifts every later offset.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct CONFIGURATION_DATA
    {
        public Int32 AutoBackspace;
        public Int32 PlaybackDevice;
        public Int32 PlaybackVolume;
        public Int32 PlaybackRangeMin;
        public Int32 PlaybackRangeMax;
        public Int32 PlaybackSpeed;
        public Int32 PlaybackSpeedRangeMin;
        public Int32 PlaybackSpeedRangeMax;
        public Int32 MasterVolume;
        public Int32 MasterRangeMin;
        public Int32 MasterRangeMax;
        public Int32 RecordingDevice;
        public Int32 RecordingVolume;
        public Int32 RecordingRangeMin;
        public Int32 RecordingRangeMax;
        public Int32 VORThreshhold;
        public Int32 VORRangeMin;
        public Int32 VORRangeMax;
        public Int32 WindingSpeed;
        public Int32 WindingSpeedRangeMin;
        public Int32 WindingSpeedRangeMax;
        public Int32 Options;

        /// <summary>
        /// BStr fields cross as COM BSTRs, so the marshaler allocates and frees them as BSTR
        /// strings rather than char arrays.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        public String RecordingDeviceNames;

        [MarshalAs(UnmanagedType.BStr)]
        public String PlaybackDeviceNames;

        [MarshalAs(UnmanagedType.BStr)]
        public String RecordingFormats;

        [MarshalAs(UnmanagedType.BStr)]
        public String AudioFormats;

        [MarshalAs(UnmanagedType.BStr)]
        public String SelectedQuality;

        [MarshalAs(UnmanagedType.BStr)]
        public String ControlDevices;

        [MarshalAs(UnmanagedType.BStr)]
        public String ControlComponents;

        [MarshalAs(UnmanagedType.BStr)]
        public String SelectedDevice;

        [MarshalAs(UnmanagedType.BStr)]
        public String SerialPort;

        [MarshalAs(UnmanagedType.BStr)]
        public String RecordingDeviceName;

        [MarshalAs(UnmanagedType.BStr)]
        public String PlaybackDeviceName;

        public Int32 SelectAudioDeviceByName;
        public Int32 FP_LButton;
        public Int32 FP_RButton;
        public Int32 FP_TButton;
        public Int32 SM_EOL;
        public UInt32 MouseClickTime;

        [MarshalAs(UnmanagedType.BStr)]
        public String MicrophoneBoostText;

        public Int32 MicrophoneBoost;
        public Int32 AutoSwitchSR;
        public UInt32 CitrixConfiguration;
        public Int32 PlayMonkeyChatter;
        public Int32 SoundDeviceBufferSize;
        public Int32 FilterConfig;
        public Int32 GraphicEqualizer;

        [MarshalAs(UnmanagedType.BStr)]
        public String ControlDeviceSpecificInfo;

    }

    /// <summary>
    /// The GUID is the interface ID the native object is queried for and must match it exactly.
    /// </summary>
    [ComImport, Guid("53159716-037F-4B7F-9A60-AB2B315269C6")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IBHCommsProtocol
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void CreateInstanceBHComms([MarshalAs(UnmanagedType.BStr)] string progId, Guid riid, [MarshalAs(UnmanagedType.IUnknown)] out object pInstance);
    }
    /// <summary>
    /// For COM interop a derived interface does not inherit its base's vtable slots, so the base
    /// methods are redeclared with new, in order, ahead of InteractiveUpdate.
    /// </summary>
    [ComImport, Guid("E54DF5EF-FCF8-4AA5-ABBD-98CDCA79263D")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IBHConfigurationHelper2 : IBHConfigurationHelper
    {
        /// <summary>
        /// In/Out lets the native side fill the passed struct and copies its changes back to the
        /// caller's variable.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60020000)]
        new void GetConfiguration([In, Out] ref CONFIGURATION_DATA pConfiguration);
        
        /// <summary>
        /// In only: the struct goes to native code, and changes made there are not copied back.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60020001)]
        new void SetConfiguration([In] ref CONFIGURATION_DATA pConfiguration);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60030001)]
        void InteractiveUpdate([In] uint Property, [In] int Value);
    }
}
