/*
 * Creates COM objects by class id and releases COM references.
 */
using System;
using System.Runtime.InteropServices;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    public class MarshalUtilities : IMarshalUtilities
    {
        public T CreateFromCLSID<T>(Guid clsid) where T : class
        {
            // The as cast gives null, not an exception, when the created object is not a T.
            return Activator.CreateInstance(Type.GetTypeFromCLSID(clsid, true)) as T;
        }

        public int ReleaseObject(object comObject)
        {
            // Objects that are not COM objects are left alone and give zero.
            if (comObject.GetType().IsCOMObject)
                return Marshal.ReleaseComObject(comObject);
            return 0;
        }
    }
}
