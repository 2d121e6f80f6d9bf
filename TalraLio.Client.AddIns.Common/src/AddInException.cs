/*
 * An exception that records which add-in it concerns. The add-in name survives serialization
 * because GetObjectData writes it under a named key and the serialization constructor reads it
 * back.
 */
using System;

namespace TalraLio.Client.AddIns.Common;

[Serializable]
public class AddInException : Exception
{
    public string AddInName { get; set; }

    public AddInException(string addInName, string message) : base(message)
    {
       AddInName = addInName;
    }

    /// <summary>
    /// The message comes from the inner exception, so a null exception throws before AddInName is
    /// set.
    /// </summary>
    public AddInException(string addInName, Exception exception) : base(exception.Message, exception)
    {
         AddInName = addInName;
    }

    public AddInException(System.Runtime.Serialization.SerializationInfo info,
                         System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
    {
        // The key must match the one written in GetObjectData. If the key is absent, GetString
        // throws and deserialization fails.
        AddInName = info.GetString("AddInName");
    }

    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
                                       System.Runtime.Serialization.StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("AddInName", AddInName);
    }
}
