/*
 * Managed wrapper contract over the recorder command COM object, combining its security and
 * configuration wrappers with file, transport and position operations. Several getters keep the
 * COM out-parameter style and fill a ref argument instead of returning a value; CommandManager
 * calls ConfigureFile before SetPosition when it prepares a file.
 */
using TalraLio.Interop2;

namespace TalraLio.Client.Audio.Wrappers
{
    public interface IBHCommandWrapper : IBHSecurityWrapper, IBHConfigurationWrapper
    {
        void Open(string bstrFile);

        void New(string bstrFile);

        void Close();

        void DoButtonDown(CommandType command);

        void DoButtonUp(CommandType command);

        void DoCommand(CommandType command);

        void RegisterCommandEventHandler(IBHCommandEvents pIEvents);

        void UnregisterCommandEventHandler(IBHCommandEvents pIEvents);

        void GetLength(ref int pLength);

        void SetPosition(int Position);

        void GetPosition(ref int pPosition);

        void GetState(ref int pLength, ref int pPosition, ref int pVolume, ref RecordingState pVORState);

        void SetReadOnly(int newVal);

        void GetReadOnly(ref int pVal);

        void Import();

        void Export();

        void ImportFile(string FromFile, string ToFile);

        void ConfigureFile(string filePath, bool newFile);

        void LoadControlDevice();
    }
}
