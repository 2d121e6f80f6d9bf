/*
 * Contract for switching a recorder error handler on and off.
 */
namespace TalraLio.Client.Audio.Interfaces
{
    public interface IRecorderErrorHandlerActivator
    {
        void Activate();

        void Deactivate();
    }
}
