/*
 * Contract for the factory that produces wrapped recorder command objects.
 */
using TalraLio.Client.Audio.Wrappers;

namespace TalraLio.Client.Audio.Interfaces
{
    internal interface IBHCommandFactory
    {
        IBHCommandWrapper Create();
    }
}
