using System;
using System.Runtime.Serialization;

namespace TalraLio.Core
{
    /// <summary>
    /// Contains data regarding the training time of users used on the speech recognition server.
    /// </summary>
    [DataContract]
    public class SpeechRecognitionTrainingTimes
    {
        /// <summary>
        /// The user GUID
        /// </summary>
        [DataMember]
        public Guid userGuid;
        /// <summary>
        /// The user name
        /// </summary>
        [DataMember]
        public string userName;
        /// <summary>
        /// The dictation source
        /// </summary>
        [DataMember]
        public DictationSource dictationSource;
        /// <summary>
        /// The total time spent training for this user/decoding pair.
        /// </summary>
        [DataMember]
        public TimeSpan trainingTime;
    }
}
