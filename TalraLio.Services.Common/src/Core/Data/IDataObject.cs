/*
 * Base for data objects identified by a single Guid.
 */
using System;

namespace TalraLio.Core.Data
{
    public interface IDataObject
    {
        Guid ObjectGuid
        {
            get;
        }
    }
}
