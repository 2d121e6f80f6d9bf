/*
 * Declares reading and replacing the password that a stream holds.
 */
namespace TalraLio.Audio.Container.Selmeria.Components.Interfaces
{
    internal interface IPasswordStream
    {
        string GetPassword();
        void SetPassword(string password);
    }
}
