/*
 * COM interop declarations for a device library: device identity and state, DVR capabilities and
 * file listing, per-file audio metadata, progress callbacks for file operations, and delegates for
 * device and button notifications. Every interface is IUnknown-based (InterfaceType 1), so each
 * member binds to the native vtable slot given by its declared position and must not be reordered.
 * Every type carries TypeIdentifier, so the runtime matches it to equivalent types by GUID or
 * scoped name.
 */
namespace TalraLio.Interop2.SoltaRel
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System;

    /// <summary>
    /// Button callback signature; button, assigned function and event kind are all input-only.
    /// </summary>
    [TypeIdentifier("76393ac7-7726-4d8a-afbf-a1fdc1511ff1", "TalraLio.Interop2.SoltaRel.IOAButtonEvent_OnButtonNotifyEventHandler")]
    public delegate void IOAButtonEvent_OnButtonNotifyEventHandler([In] oaButtonID buttonID, [In] oaFunctionID functionID, [In] oaButtonEvent buttonEvent);

    /// <summary>
    /// Handle, DeviceType, ButtonType and State are read-only getters called through the vtable.
    /// </summary>
    [ComImport, Guid("81E1E1E3-CA98-4069-BA9E-A439D4C96148"), InterfaceType(1), TypeIdentifier]
    public interface IOADevice
    {
        [DispId(0x60010005)]
        uint Handle { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x60010006)]
        oaDeviceType DeviceType { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x60010007)]
        oaButtonType ButtonType { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x60010008)]
        oaDeviceState State { [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    /// <summary>
    /// Device callback signature; hDevice has the same uint type as the handle GetDevice accepts.
    /// </summary>
    [TypeIdentifier("76393ac7-7726-4d8a-afbf-a1fdc1511ff1", "TalraLio.Interop2.SoltaRel.IOADeviceEvent_OnDeviceNotifyEventHandler")]
    public delegate void IOADeviceEvent_OnDeviceNotifyEventHandler([In] oaDeviceEvent deviceEvent, [In] uint hDevice);

    [ComImport, Guid("DDAD6A81-3E71-41A4-ABD3-080873FE51D0"), InterfaceType(1), TypeIdentifier]
    public interface IOADvrCapabilities
    {
        [DispId(0x60010003)]
        oaMediaType Menu_General_MediaTypes_Supported { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x6001001c)]
        ushort Advanced_FolderPropertyList_FolderCount { [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    [ComImport, InterfaceType(1), Guid("7ADC5F31-8AC6-415E-8F0C-4D62C6DAA608"), TypeIdentifier]
    public interface IOADvrDevice
    {
        /// <summary>
        /// Returns a raw interface pointer for the requested IID rather than a wrapped object, so
        /// the caller must turn the IntPtr into an object, for example with
        /// Marshal.GetObjectForIUnknown.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void QueryDvrFunctionInterface([In] ref Guid riid, out IntPtr ppObject);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        OAEnumDvrFile GetFileList([In] oaMediaType mediaType, [In] oaDeviceFolder DeviceFolder);
        /// <summary>
        /// Indexer exposed to COM as DriveLetter: indexed by media type, it returns a BSTR string.
        /// </summary>
        [IndexerName("DriveLetter"), DispId(0x60010004)]
        string this[[In] oaMediaType mediaType] { [MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// C# cannot declare a named property with a parameter, so FolderName appears as explicit
        /// get_ and set_ methods that callers invoke directly with the folder argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName][return: MarshalAs(UnmanagedType.BStr)]
        string get_FolderName([In] oaDeviceFolder DeviceFolder);
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        void set_FolderName([In] oaDeviceFolder DeviceFolder, [In, MarshalAs(UnmanagedType.BStr)] string pVal);
    }

    [ComImport, Guid("1A7DA863-B360-49BE-9A06-3F2FBFD0A431"), InterfaceType(1), TypeIdentifier]
    public interface IOAProgressEvent
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Begin();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void End();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Progress([In, MarshalAs(UnmanagedType.Interface)] OAFile pOAFile, [In] uint percentSingle, [In] uint percentTotal);
        /// <summary>
        /// UnmanagedType.Error passes result as a raw HRESULT int, so failures arrive as values and
        /// no exception is thrown.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void FileControlError([In, MarshalAs(UnmanagedType.Interface)] OAFile pOAFile, [In] oaOperationCode opCode, [In, MarshalAs(UnmanagedType.Error)] int result);
    }

    [ComImport, Guid("1624D8F1-0D69-410E-8B49-DF89575B7CFC"), InterfaceType(1), TypeIdentifier]
    public interface IOAFile
    {
        [DispId(0x60010000)]
        string FileFullPath { [MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x60010001)]
        string FileName { [MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x60010004)]
        uint AudioDuration { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x60010005)]
        oaAudioQuality AudioQuality { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// DssPriority is the only read-write named property here; the option-item indexer is also
        /// writable.
        /// </summary>
        [DispId(0x6001001b)]
        oaDssPriorityStatus DssPriority { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)][param: In] set; }
        [DispId(0x6001001f)]
        uint DssOptionItemMaxCount { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// Exposed to COM as DssOptionItems and indexed by uint; each get or set marshals a copy of
        /// OA_OPTIONITEM together with its BSTR strings.
        /// </summary>
        [DispId(0x60010020), IndexerName("DssOptionItems")]
        OA_OPTIONITEM this[[In] uint uIndex] { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)][param: In] set; }
    }

    /// <summary>
    /// Pack = 1 removes padding, so the two BSTR pointers sit back to back: 8 bytes on 32-bit and
    /// 16 on 64-bit.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=1), TypeIdentifier("76393ac7-7726-4d8a-afbf-a1fdc1511ff1", "TalraLio.Interop2.SoltaRel.OA_OPTIONITEM")]
    public struct OA_OPTIONITEM
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string name;
        [MarshalAs(UnmanagedType.BStr)]
        public string id;
    }
}
