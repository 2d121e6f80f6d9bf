using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{

    [DataContract]
    public class SplitResult
    {
        /// <summary>
        /// Public fields rather than properties. DataMember serializes both the same way.
        /// </summary>
        [DataMember]
        public Guid? SessionId;
        [DataMember]
        public SplitStatus Status;

        /// <summary>
        /// Used as a flag to see if split progress callback returns split cancellation request.
        /// </summary>
        [DataMember]
        public bool IsCancellationRequested { get; set; }
    }
}
