/*
 * Declares how encryption settings are written to and read back from a security data stream.
 */
using TalraLio.Audio.Container.Selmeria.Models;

namespace TalraLio.Audio.Container.Selmeria.Components.Interfaces
{
    internal interface ISecurityStream
    {
        void WriteSecurityData(EncryptionSettings encryptionSettings);
        EncryptionSettings ReadSecurityData();
    }
}
