/*
 * Declares a factory that builds a data stream for either the data source or the wave source,
 * using a compound file and security manager given through Initialize.
 */
using TalraLio.Audio.Container.Selmeria.Components.Interfaces;
using TalraLio.Audio.Container.Selmeria.Models;
using TalraLio.Audio.Container.Selmeria.Wrappers;

namespace TalraLio.Audio.Container.Selmeria.Interfaces
{
    internal interface IDataStreamFactory
    {
        IDataStream Create(DataSource source);
        void Initialize(ICompoundFileWrapper compoundFile, ISecurityManager securityManager);
    }
}
