/*
 * Receives button, motion and device-settings callbacks through the IOAButtonEvent interface and
 * forwards each one to its matching delegate field. A callback is dropped when that field holds no
 * delegate. The constructor starts m_dwCookie at zero alongside these fields.
 */
using System.Runtime.InteropServices;

namespace TalraLio.Interop2.SoltaRel {
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed partial class IOAButtonEvent_SinkHelper : IOAButtonEvent {
        public void OnButtonNotify(oaButtonID buttonId, oaFunctionID functionId, oaButtonEvent buttonEvent) {
            // Without this check, a callback arriving before any handler is attached would throw a
            // NullReferenceException; here it is silently discarded instead.
            if (m_OnButtonNotifyDelegate != null) {
                m_OnButtonNotifyDelegate(buttonId, functionId, buttonEvent);
            }
        }

        public void OnMotionNotify(oaMotionEvent motionEvent) {
            if (m_OnMotionNotifyDelegate != null) {
                m_OnMotionNotifyDelegate(motionEvent);
            }
        }

        public void OnDeviceSettingsChangedNotify(oaChangedSetting changedSetting, uint value) {
            if (m_OnDeviceSettingsChangedNotifyDelegate != null) {
                m_OnDeviceSettingsChangedNotifyDelegate(changedSetting, value);
            }
        }

        /// <summary>
        /// Internal, so only code in this assembly can create a sink, and every field starts out
        /// cleared.
        /// </summary>
        internal IOAButtonEvent_SinkHelper() {
            m_dwCookie = 0;
            m_OnButtonNotifyDelegate = null;
            m_OnMotionNotifyDelegate = null;
            m_OnDeviceSettingsChangedNotifyDelegate = null;
        }
    }
}
