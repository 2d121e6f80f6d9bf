/*
 * Delegate returning a string value for a given property name.
 */
namespace TalraLio.Client.Forms.Interfaces
{
    public delegate string GetPropertyValueDelegate(string name);
}
