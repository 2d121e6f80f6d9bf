/*
 * Exposes launch settings, an ActiveDirectory flag and the app source, plus an Initialise call.
 */
namespace TalraLio.Client.Common.Infrastructure.Interfaces
{
    public interface ILaunchSettingsProvider
    {
        void Initialise();
        bool ActiveDirectory { get; }
        TalraLioAppSource AppSource { get; }
    }
}
