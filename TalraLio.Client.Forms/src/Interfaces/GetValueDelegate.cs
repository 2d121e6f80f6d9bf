/*
 * Delegate that returns a string value for the given name.
 */
namespace TalraLio.Client.Forms.Interfaces
{
    public delegate string GetValueDelegate(string name);
}
