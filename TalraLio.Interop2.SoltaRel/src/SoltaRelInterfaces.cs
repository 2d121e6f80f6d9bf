using System;

namespace TalraLio.Interop2.SoltaRel
{
    // The object interfaces of the Olympus SoltaRel type library that Olympus.Interop.cs and the Olympus
    // drivers (002) name: a device, a file on it, the device's file list, the file control, the progress sink
    // and the RecMic LED control. The objects themselves come from the SoltaRel server (here: stubs/Olympus).

    /// <summary>A connected Olympus device; its button events come through IOAButtonEvent_Event.</summary>
    public interface OADevice : IOADevice, IOAButtonEvent_Event
    {
    }

    /// <summary>An audio file on a device.</summary>
    public interface OAFile : IOAFile
    {
    }

    /// <summary>The files of one device folder, handed out one by one.</summary>
    public interface OAEnumDvrFile
    {
        int Count { get; }

        object Next();

        void Reset();
    }

    /// <summary>Receives the progress of a file operation.</summary>
    public interface OAProgressEvent : IOAProgressEvent
    {
    }

    /// <summary>File operations: open a DSS file, convert a device file to PCM WAV.</summary>
    public interface IOAFileControl
    {
        OAFile GetDssFileInterface(string fileFullPath);

        void Convert(OAFile file, string destinationFile, oaPcmFormat pcmFormat, string password, string reserved,
            oaProcessingMode processingMode, OAProgressEvent progressEvent);
    }

    /// <summary>LED control of a RecMic.</summary>
    public interface IOARmDevice2
    {
        oaLEDControlMode LEDControlMode { get; set; }

        void SetLED(oaRmLEDColor color, oaRmLEDMode mode);
    }
}
