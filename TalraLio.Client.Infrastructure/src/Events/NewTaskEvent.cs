/*
 * Payload types for NewTaskEvent, plus a start-page navigation argument. NewTaskEventArgs holds
 * task parameters and a task type. NewNowTaskEventArgs adds lists of dropped URLs, dropped strings
 * and dropped file streams, and NewAmbientTaskEventArgs further adds a transcription and an audio
 * file path. The event is typed on the base class, so subscribers receive derived instances as
 * NewTaskEventArgs and must downcast to read the extra properties.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.NetCommon;
using Microsoft.Practices.Prism.PubSubEvents;
using System.Collections.Generic;
using System.IO;


namespace TalraLio.Client.Infrastructure.Events
{
    [ExcludeFromCodeCoverage]
    public class StartPageNavigationEventArgs : EventArgs
    {
        public bool AwayFromStart { get; set; }
    }

    // event args for new (now/ambient) tasks
    public class NewTaskEventArgs
    {
        public TaskParameters TaskParameters { get; set; }
        public TaskType TaskType { get; set; }
    }

    public class NewNowTaskEventArgs : NewTaskEventArgs
    {
        public List<UrlDropDetails> UrlDropList { get; set; }
        public List<string> DropList { get; set; }
        public List<MemoryStream> DropFileContents { get; set; }
    }

    public class NewAmbientTaskEventArgs : NewNowTaskEventArgs
    {
        public string HealthcareAmbientTranscription { get; set; }
        public string HealthcareAmbientAudioFilePath { get; set; }
    }

    public class NewTaskEvent : PubSubEvent<NewTaskEventArgs>
    {
    }
}
