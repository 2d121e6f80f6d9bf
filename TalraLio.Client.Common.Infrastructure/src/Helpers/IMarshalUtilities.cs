using System;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// COM object creation and release.
    /// </summary>
    public interface IMarshalUtilities
    {
        T CreateFromCLSID<T>(Guid clsid) where T : class;

        int ReleaseObject(object comObject);
    }
}
