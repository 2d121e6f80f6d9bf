/*
 * Declares managed classes for native COM objects. Each class carries a CLSID and has only extern
 * stubs, so the runtime sends every call to the native object that the class creates. The file,
 * filter and mapper classes share one set of open, command, position and import members. Some
 * classes add security, sound-data, configuration or error members on top of that set. The mixer
 * and device classes deal with volume, and the recorder control also raises events. The managed
 * wrappers hold no fields, so any state, such as an open file or a position, lives in the native
 * object between calls.
 */
namespace TalraLio.Interop2
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ComImport with this Guid makes "new SELMERIAFileClass()" create the native object by that CLSID,
    /// so the Guid must stay exactly as registered. The methods return void without PreserveSig, so
    /// a failing HRESULT from the native side is raised as an exception. The native object stays
    /// alive until its runtime callable wrapper is released or collected.
    /// </summary>
    [ComImport, ClassInterface(ClassInterfaceType.None), Guid("00AA97BF-9432-4DBF-9D0C-FB2DB6876383"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class SELMERIAFileClass : IBHCommand, SELMERIAFile, IBHSecurity, IBHSoundData, IBHSecurity3
    {
        /// <summary>
        /// The path is copied into a BSTR made for this call and freed when the call returns. A
        /// null string goes across as a null BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Open([MarshalAs(UnmanagedType.BStr)] string bstrFile);
        /// <summary>
        /// Takes its path exactly as Open does. The managed string is not kept after the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void New([MarshalAs(UnmanagedType.BStr)] string bstrFile);
        /// <summary>
        /// Takes nothing and returns nothing. Whatever it releases belongs to the native object, so
        /// the wrapper itself can still be used for later calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Close();
        /// <summary>
        /// The CommandType enum crosses as its underlying integer. ComAliasName only records the
        /// type-library alias and does not change how the value is marshaled.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void DoButtonDown([ComAliasName("TalraLio.Interop2.CommandType")] CommandType command);
        /// <summary>
        /// Takes the same CommandType as DoButtonDown, so a press and its release are sent with one
        /// value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void DoButtonUp([ComAliasName("TalraLio.Interop2.CommandType")] CommandType command);
        /// <summary>
        /// Unlike the DoButtonDown and DoButtonUp pair, this is a single call for a CommandType.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void DoCommand([ComAliasName("TalraLio.Interop2.CommandType")] CommandType command);
        /// <summary>
        /// A managed object implementing IBHCommandEvents is handed over through a COM callable
        /// wrapper, so the native side can call back into managed code.
        /// UnregisterCommandEventHandler takes the handler as its argument, so the same object
        /// registered here is the one to pass there.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void RegisterCommandEventHandler([MarshalAs(UnmanagedType.Interface)] IBHCommandEvents pIEvents);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void UnregisterCommandEventHandler([MarshalAs(UnmanagedType.Interface)] IBHCommandEvents pIEvents);
        /// <summary>
        /// The int goes in and the native value is copied back, so the caller's starting value only
        /// matters if the native side reads it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetLength([In, Out] ref int pLength);
        /// <summary>
        /// The position is passed by value. Its unit is not defined here and must match what
        /// GetPosition and GetLength report.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetPosition(int Position);
        /// <summary>
        /// This ref has no explicit [In, Out] as GetLength does, but a ref int is still marshaled
        /// in both directions.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetPosition(ref int pPosition);
        /// <summary>
        /// Returns length, position, volume and recording state from one native call, not from
        /// separate GetLength and GetPosition calls. RecordingState crosses as its underlying
        /// integer, as CommandType does.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetState(ref int pLength, ref int pPosition, ref int pVolume, [ComAliasName("TalraLio.Interop2.RecordingState")] ref RecordingState pVORState);
        /// <summary>
        /// The flag is an int, not a bool, so the caller passes the integer value directly and the
        /// marshaler does no bool conversion.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetReadOnly(int newVal);
        /// <summary>
        /// The flag comes back as an int through the ref, matching the int that SetReadOnly takes.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetReadOnly(ref int pVal);
        /// <summary>
        /// Neither Import nor Export takes arguments, so whatever they act on is held by the native
        /// object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Import();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Export();
        /// <summary>
        /// Each path becomes its own BSTR for the call. Unlike Import, the source and target are
        /// given explicitly.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void ImportFile([MarshalAs(UnmanagedType.BStr)] string FromFile, [MarshalAs(UnmanagedType.BStr)] string ToFile);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetPasswordProtected(ref int pbProtected);
        /// <summary>
        /// Password is marshaled as LPWStr, not BStr. It is a null-terminated UTF-16 copy with no
        /// length prefix, so an embedded null character ends the text the native side sees.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetPasswordProtected(int bProtected, [MarshalAs(UnmanagedType.LPWStr)] string Password);
        /// <summary>
        /// Has no out value, so a rejected password can only show up as a failing HRESULT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void CheckPassword([MarshalAs(UnmanagedType.LPWStr)] string Password);
        /// <summary>
        /// Returns its answer as an int through the ref, like the other flag getters here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void CanPasswordProtect(ref int pVal);
        /// <summary>
        /// Takes a ConversionFilter interface pointer. A managed implementation is exposed through
        /// a COM callable wrapper.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void RegisterEventHandler([MarshalAs(UnmanagedType.Interface)] ConversionFilter pIEvents);
        /// <summary>
        /// Unlike UnregisterCommandEventHandler, this takes no argument, so it cannot name which
        /// handler to remove.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void UnregisterEventHandler();
        /// <summary>
        /// LPArray passes the byte array as a plain pointer with no length, so pLength is the only
        /// size the native side gets. With [In, Out], the buffer contents, pLength and pTime all
        /// come back to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetData([Out, In, MarshalAs(UnmanagedType.LPArray)] byte[] pBuffer, [Out, In] ref int pLength, [Out, In] ref double pTime);
        /// <summary>
        /// The buffer is [In] only, so it goes out as a pointer. The pLength ref is still copied
        /// back after the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void PutData([In, MarshalAs(UnmanagedType.LPArray)] byte[] pBuffer, [In, Out] ref int pLength);
        /// <summary>
        /// Only the address of one byte is passed. Passing ref buffer[0] with Length set to
        /// buffer.Length gives the native side the start of the buffer and its size.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetWaveformatEx(ref byte pWaveformatEx, int Length);
        /// <summary>
        /// An out parameter, so no value is sent in. The double is only meaningful after the call
        /// has returned without an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetReadyBuffersTime(out double pLength);
        /// <summary>
        /// As a COM interop parameter with no other marshaling given, the byte array goes across as
        /// a SAFEARRAY that carries its own length. Because it is [In] only, any changes the native
        /// side makes are not copied back to the managed array.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetSecureSiteDetails([In] byte[] encryptionId, [In] int encryptionMode);
    }

    /// <summary>
    /// Shares IBHCommand with SELMERIAFileClass, so the same open, command, position and import calls
    /// apply, but without the security or sound-data members.
    /// </summary>
    [ComImport, ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("24683D13-767E-4B0C-988F-18E2763948D7")]
    public class BHFilterClass : IBHCommand, BHFilter
    {
        /// <summary>
        /// Same BSTR marshaling as SELMERIAFileClass.Open, but the call reaches a separate native
        /// object. Its open file and position do not affect any other instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Open([MarshalAs(UnmanagedType.BStr)] string bstrFile);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void New([MarshalAs(UnmanagedType.BStr)] string bstrFile);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Close();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void DoButtonDown([ComAliasName("TalraLio.Interop2.CommandType")] CommandType command);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void DoButtonUp([ComAliasName("TalraLio.Interop2.CommandType")] CommandType command);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void DoCommand([ComAliasName("TalraLio.Interop2.CommandType")] CommandType command);
        /// <summary>
        /// As on the other IBHCommand classes, the handler crosses through a COM callable wrapper.
        /// The same object must be passed to UnregisterCommandEventHandler to remove it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void RegisterCommandEventHandler([MarshalAs(UnmanagedType.Interface)] IBHCommandEvents pIEvents);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void UnregisterCommandEventHandler([MarshalAs(UnmanagedType.Interface)] IBHCommandEvents pIEvents);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetLength([In, Out] ref int pLength);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetPosition(int Position);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetPosition(ref int pPosition);
        /// <summary>
        /// Same four-value state read as in SELMERIAFileClass, taken from this filter's own native
        /// object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetState(ref int pLength, ref int pPosition, ref int pVolume, [ComAliasName("TalraLio.Interop2.RecordingState")] ref RecordingState pVORState);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetReadOnly(int newVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetReadOnly(ref int pVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Import();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Export();
        /// <summary>
        /// Both paths become separate BSTRs, just as in the other classes that implement
        /// IBHCommand.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void ImportFile([MarshalAs(UnmanagedType.BStr)] string FromFile, [MarshalAs(UnmanagedType.BStr)] string ToFile);
    }

    /// <summary>
    /// No base type is given, so the enum is backed by int, and a cast is needed to compare it with
    /// an int message value.
    /// </summary>
    public enum BHMESSAGE_TYPE
    {
        /// <summary>
        /// 0x13b8 is 5048 in decimal. This is the only named member, so any other value cast to
        /// this type has no name.
        /// </summary>
        BHM_IMPORT_PROGRESS = 0x13b8
    }

    /// <summary>
    /// One native object exposes all these interfaces. Casting the instance to one of them performs
    /// a QueryInterface, which throws InvalidCastException if the object does not support it.
    /// </summary>
    [ComImport, Guid("4F87B4EA-0009-4A11-9B4C-ABC7233ADBE3"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class BHMapperClass : IBHCommand, BHMapper, IBHCommsVersion, IBHSecurity3, IBHConfiguration, IBHErrorConfiguration, IBHDeviceEvents
    {
        /// <summary>
        /// The IBHCommand members repeat those of the file and filter classes. The rest of this
        /// class adds version checks, security, configuration, a configuration dialog and error
        /// handling.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Open([MarshalAs(UnmanagedType.BStr)] string bstrFile);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void New([MarshalAs(UnmanagedType.BStr)] string bstrFile);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Close();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void DoButtonDown([ComAliasName("TalraLio.Interop2.CommandType")] CommandType command);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void DoButtonUp([ComAliasName("TalraLio.Interop2.CommandType")] CommandType command);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void DoCommand([ComAliasName("TalraLio.Interop2.CommandType")] CommandType command);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void RegisterCommandEventHandler([MarshalAs(UnmanagedType.Interface)] IBHCommandEvents pIEvents);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void UnregisterCommandEventHandler([MarshalAs(UnmanagedType.Interface)] IBHCommandEvents pIEvents);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetLength([In, Out] ref int pLength);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetPosition(int Position);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetPosition(ref int pPosition);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetState(ref int pLength, ref int pPosition, ref int pVolume, [ComAliasName("TalraLio.Interop2.RecordingState")] ref RecordingState pVORState);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetReadOnly(int newVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetReadOnly(ref int pVal);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Import();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Export();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void ImportFile([MarshalAs(UnmanagedType.BStr)] string FromFile, [MarshalAs(UnmanagedType.BStr)] string ToFile);
        /// <summary>
        /// Takes and returns nothing, so the result of the check can only come back as a failing
        /// HRESULT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void CheckCommsCompatibility();
        /// <summary>
        /// Same signature as the method on SELMERIAFileClass, since both classes implement
        /// IBHSecurity3. The byte array is marshaled the same way.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetSecureSiteDetails([In] byte[] encryptionId, [In] int encryptionMode);
        /// <summary>
        /// The structure is passed by reference with [In, Out], so field changes made by the native
        /// side are copied back into the caller's variable.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetConfiguration([In, Out, ComAliasName("TalraLio.Interop2.CONFIGURATION_DATA")] ref CONFIGURATION_DATA pConfiguration);
        /// <summary>
        /// Also [In, Out], so the structure the caller passes is sent to the native side as well,
        /// not just received.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetConfiguration([In, Out, ComAliasName("TalraLio.Interop2.CONFIGURATION_DATA")] ref CONFIGURATION_DATA pConfiguration);
        /// <summary>
        /// Both values are plain ints passed by value, and nothing comes back except a possible
        /// failing HRESULT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void OnConfigChanged(int NotifyMsg, int Value);
        /// <summary>
        /// The parent window is passed by reference as the type library's remotable handle
        /// structure, and the bounds rectangle is passed by value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void CreateConfigDialog([ComAliasName("TalraLio.Interop2.wireHWND")] ref _RemotableHandle hwndParent, tagRECT Bounds);
        /// <summary>
        /// Pairs by name with CreateConfigDialog. It takes no handle, so the dialog it acts on is
        /// tracked by the native object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void DestroyConfigDialog();
        /// <summary>
        /// nCmdShow is passed through as an int. This wrapper does not check or change its value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void ShowWindow(int nCmdShow);
        /// <summary>
        /// The bSave flag is an int. Its meaning depends on the native side, not on anything
        /// marshaled here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void UpdateData(int bSave);
        /// <summary>
        /// Two out parameters, so nothing is sent in, and both values are filled by the native
        /// call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetVersionInfo(out uint pVersion1, out uint pVersion2);
        /// <summary>
        /// The structure comes back through [In, Out] as in GetConfiguration. The device ID is an
        /// extra BSTR input.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetControlDeviceSpecificInfo([In, Out, ComAliasName("TalraLio.Interop2.CONFIGURATION_DATA")] ref CONFIGURATION_DATA pConfiguration, [MarshalAs(UnmanagedType.BStr)] string currentDeviceID);
        /// <summary>
        /// This class has no matching unregister call for the error handler. A managed handler is
        /// exposed through a COM callable wrapper.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void RegisterErrorHandler([In, MarshalAs(UnmanagedType.Interface)] IBHErrorHandler pErrorHandler);
        /// <summary>
        /// Only [In] is given, so unlike SetConfiguration the caller should not count on the
        /// structure coming back with changes.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void ConnectDevice([In, ComAliasName("TalraLio.Interop2.CONFIGURATION_DATA")] ref CONFIGURATION_DATA pConfiguration);
    }

    /// <summary>
    /// Each getter returns the range and current level together through out parameters, so nothing
    /// needs to be initialised before the call.
    /// </summary>
    [ComImport, ClassInterface(ClassInterfaceType.None), Guid("C52488D5-2E1D-4E59-80B4-19662F09F2A3"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class BHMixerClass : IBHMixer, BHMixer
    {
        /// <summary>
        /// These DispIds are used by late-bound IDispatch callers. Each must stay equal to the
        /// identifier in the native type library, or calls by name reach the wrong member.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        public virtual extern void SetRecordingVolume([In] uint DeviceId, [In] int Volume);
        /// <summary>
        /// The bounds are reported per DeviceId. A value for SetRecordingVolume on the same device
        /// can be checked against minVolume and maxVolume before it is sent.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        public virtual extern void GetRecordingVolume([In] uint DeviceId, out int minVolume, out int maxVolume, out int currentVolume);
        /// <summary>
        /// The playback pair uses DispIds 3 and 4, right after the recording pair. Volume is a
        /// plain int sent per DeviceId.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        public virtual extern void SetPlaybackVolume([In] uint DeviceId, [In] int Volume);
        /// <summary>
        /// Returns the same three out values as GetRecordingVolume, for the playback control of
        /// that DeviceId.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        public virtual extern void GetPlaybackVolume([In] uint DeviceId, out int minVolume, out int maxVolume, out int currentVolume);
        /// <summary>
        /// The master pair takes DispIds 5 and 6, the last in this class.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        public virtual extern void SetMasterVolume([In] uint DeviceId, [In] int Volume);
        /// <summary>
        /// As with the other getters, min, max and current come back together through out
        /// parameters.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(6)]
        public virtual extern void GetMasterVolume([In] uint DeviceId, out int minVolume, out int maxVolume, out int currentVolume);
    }

    /// <summary>
    /// The same object both accepts an IBHPasswordManager registration and implements that
    /// interface itself.
    /// </summary>
    [ComImport, Guid("BA611868-D470-4E27-9124-00EEB002A082"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class BHPasswordManagerClass : IBHPasswordRegistration, BHPasswordManager, IBHPasswordManager
    {
        /// <summary>
        /// The manager crosses as a COM interface pointer, so a managed implementation reaches the
        /// native side through a COM callable wrapper.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void Register([In, MarshalAs(UnmanagedType.Interface)] IBHPasswordManager passwordManager);
        /// <summary>
        /// The BSTR returned here is copied into a managed string and then freed by the marshaler.
        /// Callers get a plain string and have nothing to release.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void RetrievePassword([MarshalAs(UnmanagedType.BStr)] out string Password);
        /// <summary>
        /// SELMERIAFileClass implements IBHSecurity, so an instance of it can be passed here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void ValidatePassword([In, MarshalAs(UnmanagedType.Interface)] IBHSecurity pSecurity);
    }

    /// <summary>
    /// Its SetVolume and GetVolume take a single int with no DeviceId, unlike the BHMixerClass
    /// methods, so they act on this device object alone.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), Guid("4C774A45-A26B-4522-8CAD-78D3CE363A1D")]
    public class BHPlaybackDeviceClass : IBHSoundDevice, BHPlaybackDevice
    {
        /// <summary>
        /// The returned uint has the same type as the DeviceId parameter of the mixer methods.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetDeviceID(out uint DeviceId);
        /// <summary>
        /// The volume is a plain [In] int, and no range is returned with it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetVolume([In] int Volume);
        /// <summary>
        /// An out int, so unlike the mixer getters it gives only the current level and no bounds.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetVolume(out int Volume);
    }

    /// <summary>
    /// The source-interface list is a null-separated string ending in a double null. It names
    /// _IBHRecorderCtrlEvents, so the runtime can connect to the native connection point when a
    /// handler is added through _IBHRecorderCtrlEvents_Event. If that name no longer matches the
    /// event interface, subscribing fails.
    /// </summary>
    [ComImport, ClassInterface(ClassInterfaceType.None), Guid("3966AF14-3291-4D11-AD4B-03F70572585A"), TypeLibType(TypeLibTypeFlags.FCanCreate), ComSourceInterfaces("TalraLio.Interop2._IBHRecorderCtrlEvents\0\0")]
    public class BHRecorderCtrlClass : IBHRecorderCtrl, BHRecorderCtrl, _IBHRecorderCtrlEvents_Event
    {
        /// <summary>
        /// Only this class and BHMixerClass give their members DispIds. The numbering here belongs
        /// to IBHRecorderCtrl.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        public virtual extern void Open([MarshalAs(UnmanagedType.BStr)] string bstrFile);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        public virtual extern void New([MarshalAs(UnmanagedType.BStr)] string bstrFile);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        public virtual extern void Close();
        /// <summary>
        /// Same int position as the IBHCommand SetPosition, but here it is reached through
        /// IBHRecorderCtrl and DispId 4.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        public virtual extern void SetPosition(int Position);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        public virtual extern void DoCommand([ComAliasName("TalraLio.Interop2.CommandType")] CommandType command);
        /// <summary>
        /// DispIds need not be consecutive. This one jumps from 5 to 11 and must still match the
        /// native numbering.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(11)]
        public virtual extern void Import();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(12)]
        public virtual extern void Export();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(13)]
        public virtual extern void ImportFile([MarshalAs(UnmanagedType.BStr)] string FromFile, [MarshalAs(UnmanagedType.BStr)] string ToFile);
        /// <summary>
        /// The title and notes each become a separate BSTR for the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(14)]
        public virtual extern void SetCurrentBookmark([MarshalAs(UnmanagedType.BStr)] string bookmarkTitle, [MarshalAs(UnmanagedType.BStr)] string bookmarkNotes);
        /// <summary>
        /// The stream manager crosses as a COM interface pointer. A managed implementation is
        /// exposed through a COM callable wrapper.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(15)]
        public virtual extern void SetStreamManager([MarshalAs(UnmanagedType.Interface)] IStreamManager pStreamManager);
    }

    /// <summary>
    /// Exposes the same IBHSoundDevice members as BHPlaybackDeviceClass. Only the Guid decides
    /// which native device object is created.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), Guid("0A08A4EA-3132-4DFF-BE4A-C2D8F5501618")]
    public class BHRecordingDeviceClass : IBHSoundDevice, BHRecordingDevice
    {
        /// <summary>
        /// The ID comes back as a uint through an out parameter, the same type as DeviceId in the
        /// BHMixerClass methods.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetDeviceID(out uint DeviceId);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void SetVolume([In] int Volume);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void GetVolume(out int Volume);
    }
}
