using System;

namespace TalraLio.Shared.WebBrowserControl
{
    /// <summary>
    /// Outcome of <see cref="ObjectExtensions.Deserialize{T}"/>: the value read (default when the input was
    /// empty) and the exception met while reading, if any.
    /// </summary>
    public class JsonResult<T>
    {
        public T Result { get; set; }

        public Exception Exception { get; set; }
    }
}
