/*
 * Bit flags for form template searches; None is 0 and IncludeValues is bit 0, value 1.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Search.Configuration
{
    [DataContract]
    [Flags]
    public enum FormTemplateSearchFlags
    {
        None = default,
        IncludeValues = 1 << 0
    }
}
