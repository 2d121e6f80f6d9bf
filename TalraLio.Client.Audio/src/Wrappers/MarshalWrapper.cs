/*
 * Forwards to Marshal.ReleaseComObject through the IMarshal interface and returns the runtime
 * callable wrapper's remaining reference count.
 */
using System.Runtime.InteropServices;

namespace TalraLio.Client.Audio.Wrappers
{
    public class MarshalWrapper : IMarshal
    {
        #region IMarshal implementation
        public int ReleaseComObject(object o)
        {
            return System.Runtime.InteropServices.Marshal.ReleaseComObject(o);
        }

        #endregion IMarshal implementation
    }
}
