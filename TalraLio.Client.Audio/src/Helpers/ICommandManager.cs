/*
 * Contract for creating a command wrapper and preparing it with site security and an audio file.
 */
using TalraLio.Client.API.Model;
using TalraLio.Client.Audio.Wrappers;

namespace TalraLio.Client.Audio.Helpers
{
    internal interface ICommandManager
    {
        IBHCommandWrapper Create();

        void Configure(IBHCommandWrapper command, SiteData securityInfo, string filePath, bool newFile);
    }
}
