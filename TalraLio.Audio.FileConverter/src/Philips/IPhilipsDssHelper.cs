/*
 * Contract for reading a given number of bytes from a file into an out buffer, with success as the
 * result, and for getting an interop audio format.
 */
using TalraLio.Interop2;

namespace TalraLio.Audio.FileConverter.Philips
{
    internal interface IPhilipsDssHelper
    {
        bool TryReadBytesFromFile(string fileName, int bytesToRead, out byte[] buffer);

        dpmWAVEFORMATEX GetCustomAudioFormat();
    }
}
