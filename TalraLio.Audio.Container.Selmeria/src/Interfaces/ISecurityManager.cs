/*
 * Exposes encryption settings and takes security information through Initialize.
 */
using TalraLio.Audio.Container.Selmeria.Models;

namespace TalraLio.Audio.Container.Selmeria.Interfaces
{
    internal interface ISecurityManager
    {
        EncryptionSettings EncryptionSettings { get; }
        void Initialize(SecurityInfo securityInfo);
    }
}
