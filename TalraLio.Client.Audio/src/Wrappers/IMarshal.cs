/*
 * Abstraction for releasing a COM object, returning an integer result.
 */
namespace TalraLio.Client.Audio.Wrappers
{
    public interface IMarshal
    {
        int ReleaseComObject(object o);
    }
}
