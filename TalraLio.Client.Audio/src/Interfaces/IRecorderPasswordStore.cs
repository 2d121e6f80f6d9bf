/*
 * Contract for registering a password store and for setting or clearing its password.
 */
namespace TalraLio.Client.Audio.Interfaces
{
    public interface IRecorderPasswordStore
    {
        void Register();

        void SetPassword(string password);

        void ClearPassword();
    }
}
