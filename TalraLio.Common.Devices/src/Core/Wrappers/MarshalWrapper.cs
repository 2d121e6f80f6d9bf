/*
 * Passes each IMarshal call straight to the Marshal class, so code that depends on IMarshal can
 * use a substitute in tests. The release methods return the remaining reference count.
 */
using System;
using System.Runtime.InteropServices;

namespace TalraLio.Core.Wrappers
{
    public class MarshalWrapper : IMarshal
    {
        public object GetObjectForIUnknown(IntPtr pUnk)
        {
            return Marshal.GetObjectForIUnknown(pUnk);
        }

        public int ReleaseComObject(object o)
        {
            return Marshal.ReleaseComObject(o);
        }

        public int FinalReleaseComObject(object o)
        {
            return Marshal.FinalReleaseComObject(o);
        }
    }
}
