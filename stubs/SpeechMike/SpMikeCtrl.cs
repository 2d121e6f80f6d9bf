// Stand-in for the Philips SpeechMike SDK interop (PIA.SpMikeCtrl): the enums, the control interface, its
// event source and the control class that TalraLio's SpeechMike driver calls. No device is behind it:
// SpeechMikeHardware holds the devices a caller plugs in and delivers their button presses to every
// active control.
using System;
using System.Collections.Generic;

namespace PIA.SpMikeCtrl
{
    public enum spmControlDeviceEvent
    {
            spmSPEAKER_NOBUTTON_CONNECTED = 0,
            spmSPEAKER_NOBUTTON_DISCONNECTED = 18,
            spmHEADSET_CONNECTED = 19,
            spmHEADSET_DISCONNECTED = 10,
            spmEVENT_BUTTON_UP_SPEAKER_BTN = 11,
            spmEVENT_BUTTON_DOWN_GOTO_BTN = 14,
            spmEVENT_BUTTON_UP_GOTO_BTN = 15,
            spmEVENT_BUTTON_DOWN_REW_BTN = 12,
            spmEVENT_BUTTON_UP_REW_BTN = 13,
            spmEVENT_BUTTON_STATUS_CHANGED_REC_LOCK_ON = 44,
            spmEVENT_BUTTON_STATUS_CHANGED_SCAN_LOCK_ON = 46,
            spmEVENT_BUTTON_STATUS_CHANGED_REC_QUALITY_ON = 48,
            spmEVENT_BUTTON_STATUS_CHANGED_REC_QUALITY_OFF = 50,
            spmEVENT_BUTTON_UP_VOLUME_BTN = 8,
            spmEVENT_BUTTON_UP_MENU_ALL_BTN = 9,
            spmEVENT_BUTTON_STATUS_CHANGED_FUNCTION_ALL_OFF = 42,
            spmEVENT_BUTTON_DOWN_START_STOP_BTN = 4,
            spmEVENT_BUTTON_UP_START_STOP_BTN = 5,
            spmEVENT_BUTTON_DOWN_FF_BTN = 20,
            spmEVENT_BUTTON_UP_FF_BTN = 21,
            spmEVENT_BUTTON_UP_RECORD_BTN = 16,
            spmEVENT_BUTTON_DOWN_INDEX_BTN = 6,
            spmEVENT_BUTTON_UP_INDEX_BTN = 7,
            spmEVENT_BUTTON_DOWN_MENU_ALL_BTN = 2,
            spmEVENT_BUTTON_DOWN_RECORD_BTN = 3,
            spmEVENT_BUTTON_STATUS_CHANGED_PREENCRYPTION_ON = 22,
    }

    public enum spmLEDColor
    {
        spmLEDCOLOR_RED = 0,
        spmLEDCOLOR_GREEN = 1,
    }

    public enum spmLEDState
    {
        spmLEDSTATE_OFF = 0,
        spmLEDSTATE_ON = 1,
        spmLEDSTATE_FLASH_SLOW = 2,
        spmLEDSTATE_FLASH_RAPID = 3,
    }

    public enum spmWirelessStatus
    {
        spmWIRELESS_DISCONNECTED = 0,
        spmWIRELESS_CONNECTED = 1,
    }

    public enum spmBarcodeMode
    {
        spmBARCODE_MODE_DISABLED = 0,
        spmBARCODE_MODE_ENABLED = 1,
    }

    public interface ISpmDeviceInfo
    {
        int InstanceID { get; }
    }

    public interface ISpeechMikeControl
    {
        void Initialize();
        void Deinitialize();
        void Activate();
        void Deactivate();
        ISpmDeviceInfo get_DeviceInfo(int index);
        void set_BarcodeMode(int deviceId, spmBarcodeMode mode);
        spmBarcodeMode get_BarcodeMode(int deviceId);
        void SetLED(int deviceId, int ledIndex, spmLEDColor color, spmLEDState state);
        spmLEDState GetLED(int deviceId, int ledIndex, spmLEDColor color);
    }

    public delegate void _DSpeechMikeControlEvents_SPMEventButtonEventHandler(int lDeviceID, spmControlDeviceEvent EventId);
    public delegate void _DSpeechMikeControlEvents_SPMEventDeviceConnectedEventHandler(int lDeviceID);
    public delegate void _DSpeechMikeControlEvents_SPMEventDeviceDisconnectedEventHandler(int lDeviceID);
    public delegate void _DSpeechMikeControlEvents_SPMEventWirelessStatusChangedEventHandler(int lDeviceID, spmWirelessStatus enWirelessStatus);

    public interface _DSpeechMikeControlEvents_Event
    {
        event _DSpeechMikeControlEvents_SPMEventButtonEventHandler SPMEventButton;
        event _DSpeechMikeControlEvents_SPMEventDeviceConnectedEventHandler SPMEventDeviceConnected;
        event _DSpeechMikeControlEvents_SPMEventDeviceDisconnectedEventHandler SPMEventDeviceDisconnected;
        event _DSpeechMikeControlEvents_SPMEventWirelessStatusChangedEventHandler SPMEventWirelessStatusChanged;
    }
}
