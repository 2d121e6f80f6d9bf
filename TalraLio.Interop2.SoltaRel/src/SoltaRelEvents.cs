/*
 * Declare the managed shapes of the SoltaRel events: devices report button presses, pickup and
 * putdown motion and settings changes, and the manager reports connections. Handlers attach
 * through explicit add_/remove_ methods. The device-event sink helper receives each COM call and
 * forwards it to the delegate it holds.
 */
using System;
using System.Runtime.InteropServices;

namespace TalraLio.Interop2.SoltaRel
{
    // The event side of the Olympus SoltaRel type library that this assembly's event providers and sink
    // helpers (SoltaRelLib2.cs, IOAButtonEvent_SinkHelper.cs) implement: the source interfaces, their .NET
    // event interfaces (add_/remove_ pairs, as the providers declare them), the handler delegates and the
    // enums the events carry.

    public enum oaMotionEvent
    {
        /// <summary>
        /// Motion values: 0 no motion, 1 picked up, 2 put down.
        /// </summary>
        OA_EVENT_MOTION_NONE = 0,
        OA_EVENT_MOTION_PICKUP = 1,
        OA_EVENT_MOTION_PUTDOWN = 2
    }

    public enum oaChangedSetting
    {
        OA_CHANGED_SETTING_NONE = 0,
        OA_CHANGED_SETTING_BUTTON = 1,
        OA_CHANGED_SETTING_LED = 2
    }

    public delegate void IOAButtonEvent_OnMotionNotifyEventHandler([In] oaMotionEvent motionEvent);

    /// <summary>
    /// The value is passed alongside changedSetting, which tells whether a button or an LED setting
    /// changed.
    /// </summary>
    public delegate void IOAButtonEvent_OnDeviceSettingsChangedNotifyEventHandler([In] oaChangedSetting changedSetting, [In] uint value);

    /// <summary>Button, motion and settings notifications a device raises.</summary>
    public interface IOAButtonEvent
    {
        void OnButtonNotify(oaButtonID buttonId, oaFunctionID functionId, oaButtonEvent buttonEvent);
        void OnMotionNotify(oaMotionEvent motionEvent);
        void OnDeviceSettingsChangedNotify(oaChangedSetting changedSetting, uint value);
    }

    /// <summary>Connection and disconnection notifications the device manager raises.</summary>
    public interface IOADeviceEvent
    {
        void OnDeviceNotify(oaDeviceEvent deviceEvent, uint hDevice);
    }

    public interface IOAButtonEvent_Event
    {
        /// <summary>
        /// Handlers are attached and detached through add_/remove_ pairs per event rather than
        /// through C# event syntax.
        /// </summary>
        void add_OnButtonNotify(IOAButtonEvent_OnButtonNotifyEventHandler pDelegate);
        void remove_OnButtonNotify(IOAButtonEvent_OnButtonNotifyEventHandler pDelegate);
        void add_OnMotionNotify(IOAButtonEvent_OnMotionNotifyEventHandler pDelegate);
        void remove_OnMotionNotify(IOAButtonEvent_OnMotionNotifyEventHandler pDelegate);
        void add_OnDeviceSettingsChangedNotify(IOAButtonEvent_OnDeviceSettingsChangedNotifyEventHandler pDelegate);
        void remove_OnDeviceSettingsChangedNotify(IOAButtonEvent_OnDeviceSettingsChangedNotifyEventHandler pDelegate);
    }

    public interface IOADeviceEvent_Event
    {
        void add_OnDeviceNotify(IOADeviceEvent_OnDeviceNotifyEventHandler pDelegate);
        void remove_OnDeviceNotify(IOADeviceEvent_OnDeviceNotifyEventHandler pDelegate);
    }

    public sealed partial class IOAButtonEvent_SinkHelper
    {
        /// <summary>
        /// m_dwCookie holds the connection-point cookie; the delegate fields are the targets for
        /// the three button-event callbacks.
        /// </summary>
        public int m_dwCookie;
        public IOAButtonEvent_OnButtonNotifyEventHandler m_OnButtonNotifyDelegate;
        public IOAButtonEvent_OnMotionNotifyEventHandler m_OnMotionNotifyDelegate;
        public IOAButtonEvent_OnDeviceSettingsChangedNotifyEventHandler m_OnDeviceSettingsChangedNotifyDelegate;
    }

    /// <summary>
    /// ClassInterfaceType.None exposes only IOADeviceEvent to COM, and FHidden keeps the helper out
    /// of type browsers.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class IOADeviceEvent_SinkHelper : IOADeviceEvent
    {
        public int m_dwCookie;
        public IOADeviceEvent_OnDeviceNotifyEventHandler m_OnDeviceNotifyDelegate;

        /// <summary>
        /// Internal, so only this assembly can create the helper; it starts with no cookie and no
        /// delegate.
        /// </summary>
        internal IOADeviceEvent_SinkHelper()
        {
            m_dwCookie = 0;
            m_OnDeviceNotifyDelegate = null;
        }

        public void OnDeviceNotify(oaDeviceEvent deviceEvent, uint hDevice)
        {
            // A notification that arrives while no delegate is set is dropped silently.
            if (m_OnDeviceNotifyDelegate != null)
            {
                m_OnDeviceNotifyDelegate(deviceEvent, hDevice);
            }
        }
    }
}
