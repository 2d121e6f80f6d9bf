/*
 * Checks the healthcare module's ambient handling. HealthcareAmbientHandler.HandleAmbientResponse
 * turns a finished ambient session into a NewTaskEvent on a real EventAggregator. The tests then
 * read the published arguments, the audio file written to disk and the RTF attachment stream.
 * Other tests cover the formatter's audio extension detection and its notes fallback, and
 * HealthcareWindowViewModel raising TaskSent only for saves that carry TaskParameters.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Practices.Prism.PubSubEvents;
using Moq;
using TalraLio.Client.API;
using TalraLio.Client.Common.Infrastructure.Interfaces;
using TalraLio.Client.Infrastructure.Events;
using TalraLio.Devices.Configuration.Services;
using TalraLio.NetCommon;
using Talralio.Client.Module.Healthcare;
using Talralio.Client.Module.Healthcare.Helpers;
using Xunit;

namespace TalraLio.Healthcare.Tests
{
    public class HealthcareAmbientTests
    {
        /// <summary>
        /// Every dependency apart from the aggregator, the formatter and the RTF converter is an
        /// empty mock, so what the tests see is only what the handler does with the response and
        /// publishes.
        /// </summary>
        private static HealthcareAmbientHandler CreateHandler(IEventAggregator aggregator) =>
            new HealthcareAmbientHandler(
                new Mock<ISession>().Object,
                aggregator,
                new HealthcareAmbientCortiFormatter(),
                new Mock<IDeviceSettingsService>().Object,
                new RtfConverter(),
                new Mock<IAmbientEligibilityHelper>().Object);

        // Job 11: the page finishes an ambient session (document, notes, audio) and the client
        // turns it into a new ambient task: audio saved with the detected extension, the document
        // as HTML transcription, the notes as one RTF attachment.
        [Fact]
        public void AmbientResponse_BecomesNewAmbientTaskWithAudioTranscriptionAndNotes()
        {
            var aggregator = new EventAggregator();
            NewTaskEventArgs published = null;
            aggregator.GetEvent<NewTaskEvent>().Subscribe(a => published = a);

            // The header alone decides the extension. Bare RIFF gives .bin in the extension test
            // below, while this longer header must end in .wav, and the file on disk must hold
            // these exact bytes.
            var wav = Encoding.ASCII.GetBytes("RIFF\0\0\0\0WAVEfmt ").Concat(new byte[] { 1, 2, 3 }).ToArray();
            CreateHandler(aggregator).HandleAmbientResponse(new OpenTaskAfterDocumentCreationEventArgs
            {
                Document = "{\"Sections\":[{\"Name\":\"Plan <A&B>\",\"Text\":\"Rest\"}]}",
                Notes = "[{\"Time\":\"2024-01-01T12:00:00Z\",\"Message\":\"Patient seen\"}]",
                AudioFile = wav
            });

            var ambient = Assert.IsType<NewAmbientTaskEventArgs>(published);
            Assert.Equal(TaskType.Ambient, ambient.TaskType);
            Assert.EndsWith(".wav", ambient.HealthcareAmbientAudioFilePath);
            Assert.Equal(wav, File.ReadAllBytes(ambient.HealthcareAmbientAudioFilePath));
            // The section name contains <, & and >, which must come out HTML-escaped in the
            // transcription: < as &lt;, & as &amp; and > as &gt;.
            Assert.Contains("Plan &lt;A&amp;B&gt;", ambient.HealthcareAmbientTranscription);
            Assert.Single(ambient.DropList);
            Assert.EndsWith(".rtf", ambient.DropList[0]);
            // The notes become one drop file whose stream is RTF and holds the note's message
            // text. Single fails if the stream list is empty or holds more than one.
            var rtf = new StreamReader(ambient.DropFileContents.Single()).ReadToEnd();
            Assert.StartsWith("{\\rtf", rtf);
            Assert.Contains("Patient seen", rtf);
            File.Delete(ambient.HealthcareAmbientAudioFilePath);
        }

        // Job 11: two ambient sessions that end in the same second each keep their own recording.
        [Fact]
        public void TwoAmbientResponsesInOneSecond_KeepTheirOwnAudio()
        {
            var aggregator = new EventAggregator();
            var paths = new System.Collections.Generic.List<string>();
            aggregator.GetEvent<NewTaskEvent>().Subscribe(a => paths.Add(((NewAmbientTaskEventArgs)a).HealthcareAmbientAudioFilePath));
            var handler = CreateHandler(aggregator);
            // Two payloads that differ only in their last byte, handled back to back. If both were
            // written under one name, the first path would read back as the second payload and the
            // first assert would fail.
            var first = Encoding.ASCII.GetBytes("RIFF\0\0\0\0WAVEfmt 1");
            var second = Encoding.ASCII.GetBytes("RIFF\0\0\0\0WAVEfmt 2");

            handler.HandleAmbientResponse(new OpenTaskAfterDocumentCreationEventArgs { AudioFile = first });
            handler.HandleAmbientResponse(new OpenTaskAfterDocumentCreationEventArgs { AudioFile = second });

            Assert.Equal(first, File.ReadAllBytes(paths[0]));
            Assert.Equal(second, File.ReadAllBytes(paths[1]));
            paths.ForEach(File.Delete);
        }

        [Fact]
        public void AmbientResponse_WithoutResult_StillOpensAnEmptyAmbientTask()
        {
            var aggregator = new EventAggregator();
            NewTaskEventArgs published = null;
            aggregator.GetEvent<NewTaskEvent>().Subscribe(a => published = a);

            // A null response still publishes a NewTaskEvent of type Ambient, but as the base
            // argument type, which carries no audio path, transcription or drop files.
            CreateHandler(aggregator).HandleAmbientResponse(null);

            Assert.IsNotType<NewAmbientTaskEventArgs>(published);
            Assert.Equal(TaskType.Ambient, published.TaskType);
        }

        [Fact]
        public void AudioExtension_FromHeader_UnknownIsBin()
        {
            var formatter = new HealthcareAmbientCortiFormatter();
            Assert.Equal(".mp3", formatter.DetectAudioExtension(Encoding.ASCII.GetBytes("ID3\u0004")));
            // An ID3 tag and the two MPEG frame-sync bytes both give .mp3. Anything unrecognised,
            // as bare RIFF here, gives .bin.
            Assert.Equal(".mp3", formatter.DetectAudioExtension(new byte[] { 0xFF, 0xFB }));
            Assert.Equal(".bin", formatter.DetectAudioExtension(Encoding.ASCII.GetBytes("RIFF")));
        }

        // Job 11: the page hears of a sent task (its save carries TaskParameters), not of saves
        // that publish empty args (discards, splits, drafts).
        [Fact]
        public void TaskSaved_ReachesThePageOnlyWithTaskParameters()
        {
            var aggregator = new EventAggregator();
            var viewModel = new TalraLio.Client.Module.Healthcare.ViewModel.HealthcareWindowViewModel(
                new Mock<ISession>().Object, aggregator, new Mock<TalraLio.Client.Common.Configuration.IEnvironmentSettings>().Object,
                new Mock<IHealthcareAmbientHandler>().Object, new Mock<IHealthcareFhirPropertiesBuilder>().Object,
                new Mock<TalraLio.Client.Forms.DataProviders.Interfaces.IInitialFormObjectDataProvider>().Object,
                new Mock<TalraLio.Client.API.Comms.IClientCredentialsProvider>().Object, null);
            var sent = 0;
            viewModel.TaskSent += (s, e) => sent++;

            // The first publish has no TaskParameters and must not count. Only the second one
            // raises TaskSent, so sent ends at 1.
            aggregator.GetEvent<TaskSavedEvent>().Publish(new TaskSavedEventArgs());
            aggregator.GetEvent<TaskSavedEvent>().Publish(new TaskSavedEventArgs { TaskParameters = new TalraLio.Client.API.Model.TaskParameters() });

            Assert.Equal(1, sent);
        }

        [Fact]
        public void MalformedNotes_FallBackToTheRawText()
        {
            // Text that is not JSON comes back unchanged instead of raising an exception.
            Assert.Equal("not json", new HealthcareAmbientCortiFormatter().GetNotesHtml("not json"));
        }
    }
}
