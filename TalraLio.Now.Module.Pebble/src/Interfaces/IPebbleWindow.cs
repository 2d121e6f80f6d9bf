/*
 * Lets callers show and close the pebble window through an abstraction.
 */
namespace TalraLio.Now.Module.Pebble.Interfaces
{
    public interface IPebbleWindow
    {
        void Show();
        void Close();
    }
}
