/*
 * Declares querying, checking, adding and removing password protection on a container.
 */
namespace TalraLio.Audio.Container.Selmeria.Interfaces
{
    internal interface IPasswordManager
    {
        bool IsProtected();
        bool CheckPassword(string password);
        void AddPassword(string password);
        void RemovePassword();
    }
}
