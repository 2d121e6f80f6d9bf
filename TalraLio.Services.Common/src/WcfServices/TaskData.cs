/*
 * Summary of one task as passed through the service. Members marked IsRequired = false may be
 * missing from an incoming message, and the serializer then leaves them at their default values.
 */
using System;
using System.Runtime.Serialization;
using TalraLio.Core;

namespace TalraLio.WcfServices
{
  [DataContract]
  public class TaskData
  {
    [DataMember]
    public string taskGuid;

    /// <summary>
    /// state and stateGuid are set separately, and nothing here keeps them in step.
    /// </summary>
    [DataMember]
    public string state;

    [DataMember]
    public string stateGuid;

    [DataMember]
    public string title;

    [DataMember]
    public string lockedBy;

    [DataMember]
    public string priority;

    [DataMember]
    public int priorityColour;

    [DataMember]
    public string length;

    /// <summary>
    /// These three dates are non-nullable, so a task without one of them still sends a value. A
    /// field that is never set carries DateTime.MinValue.
    /// </summary>
    [DataMember]
    public DateTime requiredBy;

    [DataMember]
    public DateTime sentDate;

    [DataMember]
    public DateTime completedDate;

    [DataMember(IsRequired=false)]
    public DictationSource source;

    [DataMember(IsRequired = false)]
    public Guid authorGuid;

    [DataMember(IsRequired = false)]
    public string authorName;

    [DataMember(IsRequired = false)]
    public Guid workflowGuid;

    [DataMember(IsRequired = false)]
    public Guid workflowStepGuid;

    [DataMember(IsRequired = false)]
    public bool confidentialSend;

    [DataMember(IsRequired = false)]
    public string workType;

    [DataMember(IsRequired = false)]
    public Guid location;

    [DataMember(IsRequired = false)]
    public bool useForCorrections;
  }

}
