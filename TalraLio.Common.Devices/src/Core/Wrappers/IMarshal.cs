/*
 * Abstracts COM interop calls: wrapping an IUnknown pointer and releasing COM object references.
 */
using System;

namespace TalraLio.Core.Wrappers
{
    public interface IMarshal
    {
        int ReleaseComObject(object o);
        object GetObjectForIUnknown(IntPtr pUnk);
        int FinalReleaseComObject(object o);
    }
}
