/*
 * Bridges SpeechMike hardware and the host's IBHCommand sink: device button events become
 * DoButtonDown, DoButtonUp and DoCommand calls, and host recorder commands become LED states on
 * the device. The base tracks one device instance ID from connect, disconnect and wireless events,
 * and it writes LEDs only while an ID is held. The two subclasses differ only in how button events
 * reach DoButtonPressed. The client worker blocks on Control.Invoke to run them on the thread that
 * built it, and the terminal-client worker queues them for a dedicated MTA thread. Shutdown must
 * come before Dispose: it clears the LEDs and releases the device, and Dispose then releases the
 * command callback.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TalraLio.GalveVex;
using TalraLio.Interop2;
using PIA.SpMikeCtrl;

namespace TalraLio.Devices.PhilipsSpeechMike
{
    public abstract partial class PhilipsDriverWorkerBase : IDisposable
    {
        /// <summary>
        /// Matches the signature of DoButtonPressed so it can be passed to Control.Invoke with
        /// boxed arguments.
        /// </summary>
        public delegate void OnButtonPressedDelegate(int lDeviceID, spmControlDeviceEvent EventId);
        
        private ISpeechMikeControl _speechMikeControl;
        private IBHCommand _bhCommandCallback;
        private ISpeechMikeControlEvents _speechMikeControlEvents;
        private IEOLTimer _eolTimer;
        protected Control _synchronisationControl; // This control is used to marshal events from the multi threaded world
        // of the SpeechMike API onto the correct thread.
        private int _eolThreshold;
        /// <summary>
        /// Null means no device is tracked, and SetLED skips every write while it is null.
        /// </summary>
        private int? _instanceId = null;

        /// <summary>
        /// Guards SetLED against Shutdown releasing the control in the middle of a write.
        /// </summary>
        private object _lock;

        private readonly TalraLio.Core.Wrappers.IMarshal _marshal;

        /// <summary>
        /// Flipped by the menu button and by cmdInsModeOn/Off from the host; SetRecordLed reads it
        /// to choose colours.
        /// </summary>
        public bool InsertMode { get; set; }

        /// <summary>
        /// Supplies the default MarshalWrapper, which Dispose uses to release the command callback.
        /// </summary>
        public PhilipsDriverWorkerBase(IBHCommand bhCommand, ISpeechMikeControl speechMikeControl, ISpeechMikeControlEvents speechMikeControlEvents, IEOLTimer eolTimer, int eolThreshold)
         : this(bhCommand, speechMikeControl, speechMikeControlEvents, eolTimer, eolThreshold, new TalraLio.Core.Wrappers.MarshalWrapper())
        {
        }
        
        /// <summary>
        /// Clears the ID only when the disconnected ID is the tracked one; with nothing tracked,
        /// comparing an int to a null int? is false, so nothing changes.
        /// </summary>
        private void SPMEventDeviceDisconnected(int lDeviceID)
        {
            if (lDeviceID == _instanceId)
            {
                _instanceId = null;
            }
        }

        /// <summary>
        /// The first device wins: while an ID is held, later connections are ignored and their
        /// barcode mode is left alone.
        /// </summary>
        private void SPMEventDeviceConnected(int lDeviceID)
        {
            if (!_instanceId.HasValue)
            {
                _instanceId = lDeviceID;

                // A device has just been connected, we go disable the mike BarCode scanner
                try
                {
                    _speechMikeControl.set_BarcodeMode(lDeviceID,
                                                       spmBarcodeMode.spmBARCODE_MODE_DISABLED);
                }
                catch
                {
                    // Other devices may not support this at all
                }
            }
        }

        /// <summary>
        /// Applies the same first-wins rule to wireless links but does not change the barcode mode;
        /// statuses other than connected and disconnected are ignored.
        /// </summary>
        private void SPMEventWirelessStatusChanged(int lDeviceID,
                                                   spmWirelessStatus enWirelessStatus)
        {
            {
                switch (enWirelessStatus)
                {
                    case spmWirelessStatus.spmWIRELESS_CONNECTED:
                        if (!_instanceId.HasValue)
                        {
                            _instanceId = lDeviceID;
                        }

                        break;
                    case spmWirelessStatus.spmWIRELESS_DISCONNECTED:
                        if (lDeviceID == _instanceId)
                        {
                            _instanceId = null;
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Takes the InstanceID of device 0; if no device info comes back, the current ID is kept.
        /// </summary>
        private void GetInstanceID()
        {
            ISpmDeviceInfo sourceDeviceInfo = _speechMikeControl.get_DeviceInfo(0);
            if (sourceDeviceInfo != null)
            {
                _instanceId = sourceDeviceInfo.InstanceID;
            }
        }

        /// <summary>
        /// The LEDs go off before ReleaseEvents because that step clears the ID and the control,
        /// after which SetLED does nothing. SetLED takes _lock again, and C# locks are re-entrant
        /// on one thread, so this does not deadlock.
        /// </summary>
        public void Shutdown()
        {
            lock (_lock)
            {
                TurnLEDOff(LEDIndex.Top);
                TurnLEDOff(LEDIndex.InsOvr);
                ReleaseEvents();
            }

            OnShutdown();
        }

        /// <summary>
        /// Deactivates and then deinitialises the control, and unsubscribes from button events.
        /// Because _speechMikeControlEvents is not nulled, a repeat call only removes a handler
        /// that is already gone, which is a no-op.
        /// </summary>
        private void ReleaseEvents()
        {
            if (_speechMikeControl != null)
            {
                _instanceId = null;
                _speechMikeControl.Deactivate();
                _speechMikeControl.Deinitialize();
                _speechMikeControl = null;
            }

            if (_speechMikeControlEvents != null)
            {
                _speechMikeControlEvents.SpmEventButtonWrapper -= this.OnButtonPressed;
            }
        }

        protected abstract void OnButtonPressed(int lDeviceID, spmControlDeviceEvent EventId);
        protected abstract void OnShutdown();

        /// <summary>
        /// Each down/up pair maps to DoButtonDown/DoButtonUp for the same host button; connection,
        /// lock, quality and volume events are ignored.
        /// </summary>
        protected void DoButtonPressed(int lDeviceID, spmControlDeviceEvent EventId)
        {
            switch (EventId)
            {
                // Speakers
                case spmControlDeviceEvent.spmSPEAKER_NOBUTTON_CONNECTED: // 0, 
                    break;
                case spmControlDeviceEvent.spmSPEAKER_NOBUTTON_DISCONNECTED: // 18,
                    break;
                case spmControlDeviceEvent.spmHEADSET_CONNECTED: // 19,
                    break;
                case spmControlDeviceEvent.spmHEADSET_DISCONNECTED: // 10,
                    break;
                case spmControlDeviceEvent.spmEVENT_BUTTON_UP_SPEAKER_BTN: // 11,
                    // End-of-letter fires on speaker-button release only when the EOL timer
                    // accepts this release for the configured SM_EOL threshold and the current
                    // time.
                    if (_eolTimer.ShouldEOLBeProcessed(_eolThreshold, DateTime.Now))
                    {
                        _bhCommandCallback.DoCommand(CommandType.cmdMoveTailEOL);
                    }
                    break;
                case spmControlDeviceEvent.spmEVENT_BUTTON_DOWN_GOTO_BTN: // 14,
                    _bhCommandCallback.DoButtonDown(CommandType.btnMove);
                    break;
                case spmControlDeviceEvent.spmEVENT_BUTTON_UP_GOTO_BTN: // 15,
                    _bhCommandCallback.DoButtonUp(CommandType.btnMove);
                    break;
                case spmControlDeviceEvent.spmEVENT_BUTTON_DOWN_REW_BTN: // 12,
                    _bhCommandCallback.DoButtonDown(CommandType.btnRewind);
                    break;
                case spmControlDeviceEvent.spmEVENT_BUTTON_UP_REW_BTN: // 13,
                    _bhCommandCallback.DoButtonUp(CommandType.btnRewind);
                    break;
                case spmControlDeviceEvent.spmEVENT_BUTTON_STATUS_CHANGED_REC_LOCK_ON: // 44,
                    break;
                case spmControlDeviceEvent.spmEVENT_BUTTON_STATUS_CHANGED_SCAN_LOCK_ON: // 46,
                    break;
                case spmControlDeviceEvent.spmEVENT_BUTTON_STATUS_CHANGED_REC_QUALITY_ON: // 48,
                    break;
                case spmControlDeviceEvent.spmEVENT_BUTTON_STATUS_CHANGED_REC_QUALITY_OFF: // 50,
                    break;
                case spmControlDeviceEvent.spmEVENT_BUTTON_UP_VOLUME_BTN: // 8,
                    break;
                case spmControlDeviceEvent.spmEVENT_BUTTON_UP_MENU_ALL_BTN: // 9,
                    // Releasing the menu button toggles insert mode: the host gets the opposite
                    // command and the flag flips, so with insert mode off it sends cmdInsModeOn
                    // and sets InsertMode true.
                    if (InsertMode)
                    {
                        _bhCommandCallback.DoCommand(CommandType.cmdInsModeOff);
                        InsertMode = false;
                    }
                    else
                    {
                        _bhCommandCallback.DoCommand(CommandType.cmdInsModeOn);
                        InsertMode = true;
                    }
                    break;
                case spmControlDeviceEvent.spmEVENT_BUTTON_STATUS_CHANGED_FUNCTION_ALL_OFF: // 42,
                    break;
                case spmControlDeviceEvent.spmEVENT_BUTTON_DOWN_START_STOP_BTN: // 4,
                    _bhCommandCallback.DoButtonDown(CommandType.btnPlayStop);
                    break;
                case spmControlDeviceEvent.spmEVENT_BUTTON_UP_START_STOP_BTN: // 5,
                    _bhCommandCallback.DoButtonUp(CommandType.btnPlayStop);
                    break;
                case spmControlDeviceEvent.spmEVENT_BUTTON_DOWN_FF_BTN: // 20,
                    _bhCommandCallback.DoButtonDown(CommandType.btnFFwd);
                    break;
                case spmControlDeviceEvent.spmEVENT_BUTTON_UP_FF_BTN: // 21,
                    _bhCommandCallback.DoButtonUp(CommandType.btnFFwd);
                    break;
                case spmControlDeviceEvent.spmEVENT_BUTTON_UP_RECORD_BTN: // 16,
                    break;
                case spmControlDeviceEvent.spmEVENT_BUTTON_DOWN_INDEX_BTN: // 6,
                    _bhCommandCallback.DoButtonDown(CommandType.btnIndex);
                    break;
                case spmControlDeviceEvent.spmEVENT_BUTTON_UP_INDEX_BTN: // 7,
                    _bhCommandCallback.DoButtonUp(CommandType.btnIndex);
                    break;
                // A menu press sends a complete btnInsOvr down-and-up at once.
                case spmControlDeviceEvent.spmEVENT_BUTTON_DOWN_MENU_ALL_BTN: // 2,
                    _bhCommandCallback.DoButtonDown(CommandType.btnInsOvr);
                    _bhCommandCallback.DoButtonUp(CommandType.btnInsOvr);
                    break;
                case spmControlDeviceEvent.spmEVENT_BUTTON_DOWN_RECORD_BTN: // 3,
                    _bhCommandCallback.DoButtonUp(CommandType.btnInsOvr);
                    break;
                case spmControlDeviceEvent.spmEVENT_BUTTON_STATUS_CHANGED_PREENCRYPTION_ON: // 22
                    break;
            }
        }

        /// <summary>
        /// Commands not listed turn the top LED off. cmdInsModeOn/Off also keep InsertMode in step
        /// with the host, so a later menu press toggles from the host's state.
        /// </summary>
        public void OnRecorderCommand(CommandType command)
        {
            switch (command)
            {
                case CommandType.cmdRecord:
                    SetRecordLed();
                    break;

                case CommandType.cmdDetailPlay:
                    SetLED(LEDIndex.Top, spmLEDColor.spmLEDCOLOR_GREEN,
                           spmLEDState.spmLEDSTATE_FLASH_RAPID);
                    break;

                case CommandType.cmdInsModeOn:
                    SetLED(LEDIndex.InsOvr, spmLEDColor.spmLEDCOLOR_RED,
                           spmLEDState.spmLEDSTATE_FLASH_RAPID);
                    SetLED(LEDIndex.InsOvr, spmLEDColor.spmLEDCOLOR_GREEN,
                           spmLEDState.spmLEDSTATE_FLASH_RAPID);
                    InsertMode = true;
                    break;

                case CommandType.cmdInsModeOff:
                    TurnLEDOff(LEDIndex.InsOvr);
                    InsertMode = false;
                    break;

                case CommandType.cmdEOMPosition:
                    // Intentionally left blank as we don't want to turn the lamps off in this state
                    break;

                default:
                    TurnLEDOff(LEDIndex.Top);
                    break;
            }
        }
        
        /// <summary>
        /// Writes OFF once for every spmLEDColor value so that whichever colour is lit goes out;
        /// each write handles its own errors, so one failure does not stop the rest.
        /// </summary>
        private void TurnLEDOff(LEDIndex index)
        {
            foreach (spmLEDColor color in Enum.GetValues(typeof(spmLEDColor)))
            {
                SetLED(index, color, spmLEDState.spmLEDSTATE_OFF);
            }
        }

        /// <summary>
        /// Outside insert mode the LED is set to red only; in insert mode green is written after
        /// red on the same LED.
        /// </summary>
        private void SetRecordLed()
        {
            if (!InsertMode)
                SetLED(LEDIndex.Top, spmLEDColor.spmLEDCOLOR_RED, spmLEDState.spmLEDSTATE_FLASH_RAPID);
            else
            {
                SetLED(LEDIndex.Top, spmLEDColor.spmLEDCOLOR_RED, spmLEDState.spmLEDSTATE_FLASH_RAPID);
                SetLED(LEDIndex.Top, spmLEDColor.spmLEDCOLOR_GREEN, spmLEDState.spmLEDSTATE_FLASH_RAPID);
            }
        }

        /// <summary>
        /// Any exception from the device is swallowed, so LED failures never reach the caller.
        /// </summary>
        private void SetLED(LEDIndex lIndex, spmLEDColor LEDColor, spmLEDState LEDState)
        {
            try
            {
                lock (_lock)
                {
                    if (_instanceId != null)
                        _speechMikeControl.SetLED(_instanceId.Value, (int)lIndex, LEDColor, LEDState);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Releases only the COM callback and nulls it, so a second Dispose does nothing; Shutdown
        /// releases the SpeechMike control.
        /// </summary>
        public void Dispose()
        {
            if (_bhCommandCallback != null)
            {
                _marshal.ReleaseComObject(_bhCommandCallback);
                _bhCommandCallback = null;
            }

        }
    }

    /// <summary>
    /// Dispatches button events synchronously onto the thread that constructed the worker.
    /// </summary>
    public class PhilipsDriverWorkerClient : PhilipsDriverWorkerBase
    {
        public PhilipsDriverWorkerClient(IBHCommand bhCommand, ISpeechMikeControl speechMikeControl, ISpeechMikeControlEvents speechMikeControlEvents, IEOLTimer eolTimer, int eolThreshold)
            : base(bhCommand, speechMikeControl, speechMikeControlEvents, eolTimer, eolThreshold)
        {
            // CreateControl forces the window handle to exist now, on this thread, so later Invoke
            // calls have a thread to run on.
            _synchronisationControl = new Control();
            _synchronisationControl.CreateControl();
        }

        /// <summary>
        /// Invoke blocks the SpeechMike event thread until DoButtonPressed has run; once OnShutdown
        /// nulls the control, events are dropped.
        /// </summary>
        protected override void OnButtonPressed(int lDeviceID, spmControlDeviceEvent EventId)
        {
            PhilipsDriverWorkerBase.OnButtonPressedDelegate callback = new OnButtonPressedDelegate(DoButtonPressed);
            object[] parameters = new object[] {lDeviceID, EventId};
            if (_synchronisationControl != null)
            {
                _synchronisationControl.Invoke(callback, parameters);
            }
        }

        /// <summary>
        /// Disposing the control destroys its handle, and nulling it turns later button events into
        /// no-ops.
        /// </summary>
        protected override void OnShutdown()
        {
            if (_synchronisationControl != null)
            {
                _synchronisationControl.Dispose();
                _synchronisationControl = null;
            }
        }
    }

    /// <summary>
    /// Dispatches button events on its own MTA thread through a queue, so the SpeechMike event
    /// thread only enqueues and signals.
    /// </summary>
    public class PhilipsDriverWorkerTerminalClient : PhilipsDriverWorkerBase
    { 
        private class ButtonEvent
        {
            internal ButtonEvent(int deviceID, spmControlDeviceEvent eventId)
            {
                DeviceID = deviceID;
                EventId = eventId;
            }

            internal int DeviceID { get; private set; }
            internal spmControlDeviceEvent EventId { get; private set; }
        }

        private System.Threading.Thread _callbackThread;
        private System.Threading.AutoResetEvent _callbackEvent;
        /// <summary>
        /// Poll period in milliseconds: the loop rechecks _continue at least this often even when
        /// no events arrive.
        /// </summary>
        private const int WaitTimeout = 100;
        /// <summary>
        /// Volatile because OnShutdown writes it on another thread and the loop must see the
        /// change.
        /// </summary>
        private volatile bool _continue = true;

        /// <summary>
        /// Shared by the SpeechMike event thread and the callback thread; every access locks on the
        /// queue itself.
        /// </summary>
        private Queue<ButtonEvent> _buttonEvents = new Queue<ButtonEvent>();

        public PhilipsDriverWorkerTerminalClient(IBHCommand bhCommand, ISpeechMikeControl speechMikeControl, ISpeechMikeControlEvents speechMikeControlEvents, IEOLTimer eolTimer, int eolThreshold)
            : base(bhCommand, speechMikeControl, speechMikeControlEvents, eolTimer, eolThreshold)
        {
            _callbackEvent = new System.Threading.AutoResetEvent(false);
            _callbackThread = new System.Threading.Thread(ThreadProc);
            // Set before any COM call is made on this thread (before it starts: a running thread's state cannot be set under Mono).
            _callbackThread.SetApartmentState(System.Threading.ApartmentState.MTA);
            _callbackThread.Start();
        }

        /// <summary>
        /// Several Set calls before one wait collapse into a single AutoResetEvent signal, so each
        /// wake drains the whole queue: three queued presses give one wake and three dispatches.
        /// The lock is held only around Dequeue, so DoButtonPressed runs without blocking
        /// producers.
        /// </summary>
        private void ThreadProc()
        {
            while (_continue)
            {
                _callbackEvent.WaitOne(WaitTimeout, false);
                while (true)
                {
                    ButtonEvent buttonEvent;
                    lock (_buttonEvents)
                    {
                        if (_buttonEvents.Count == 0)
                            break;
                        buttonEvent = _buttonEvents.Dequeue();
                    }
                    DoButtonPressed(buttonEvent.DeviceID, buttonEvent.EventId);
                }
            }
        }

        /// <summary>
        /// The event is enqueued before Set is called, so the woken thread finds it.
        /// </summary>
        protected override void OnButtonPressed(int lDeviceID, spmControlDeviceEvent EventId)
        {
            lock (_buttonEvents)
            {
                _buttonEvents.Enqueue(new ButtonEvent(lDeviceID, EventId));
            }
            _callbackEvent.Set();
        }

        /// <summary>
        /// The thread normally exits within one 100 ms wait plus a drain, so the 200 ms join is
        /// expected to succeed; if it does not, the thread is aborted. Events still queued when the
        /// loop ends are not dispatched.
        /// </summary>
        protected override void OnShutdown()
        {
            _continue = false;
            if (!_callbackThread.Join(200))
            {
                _callbackThread.Abort();
            }
        }
    }
}
