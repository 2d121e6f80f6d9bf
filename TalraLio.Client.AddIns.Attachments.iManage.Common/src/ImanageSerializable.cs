using System;

namespace TalraLio.Client.AddIns.Attachments.iManage.Common
{
    /// <summary>
    /// Base of the results that Serializer writes to a file and Deserializer reads back in another
    /// process (the iManage UI program and the add-in).
    /// </summary>
    [Serializable]
    public abstract class ImanageSerializable
    {
    }
}
