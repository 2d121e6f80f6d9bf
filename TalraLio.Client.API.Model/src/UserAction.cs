/*
 * Defines the two user actions, logging on and logging off.
 */
namespace TalraLio.Client.API.Model
{
    public enum UserAction
    {
        LogOn,
        LogOff
    }

}
