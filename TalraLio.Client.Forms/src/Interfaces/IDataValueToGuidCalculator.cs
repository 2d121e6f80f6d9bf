/*
 * Contract that derives a Guid from a given DataValue instance.
 */
using System;
using TalraLio.Client.API.Model;

namespace TalraLio.Client.Forms.Interfaces
{
    public interface IDataValueToGuidCalculator
    {
        Guid GetGuidForDataValue(DataValue dataValue);
    }
}
