/*
 * Runs the document generator pipeline on a template written on the fly. Only user lookup and
 * transcript access are mocked; the template manager, property replacer, transcript builder,
 * property builder and formatter, and PDF exporter are the real classes. Each test gets its own
 * temp folder and runs under the invariant culture, both set up in the constructor and undone in
 * Dispose. A further test calls DocumentPropertyReplacer directly to check how an HTML transcript
 * with an empty span is written into a document.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Moq;
using TalraLio.Client.API;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Module.Tasks.Converters;
using TalraLio.Module.Tasks.Helpers;
using TalraLio.Module.Tasks.Helpers.DocumentGenerator;
using TalraLio.Module.Tasks.Models;
using TalraLio.Module.Tasks.Providers;
using Xunit;
using ApiTaskFile = TalraLio.Client.API.Model.TaskFile;
using ApiUser = TalraLio.Client.API.Model.User;
using ModelTask = TalraLio.Module.Tasks.Models.Task;

namespace TalraLio.Tasks.Tests
{
    // Job 17 (the document generator): a .dotx template's DOCPROPERTY fields are filled from the
    // task, its transcript is put in place of the transcript field, and the result comes back as
    // PDF (exported through the RichEdit document server stand-in).
    public class DocumentGeneratorTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets a fresh folder name.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "tasks-docgen-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Captured before the constructor switches the culture, so Dispose can put it back.
        /// </summary>
        private readonly CultureInfo _culture = CultureInfo.CurrentCulture;

        public DocumentGeneratorTests()
        {
            Directory.CreateDirectory(_folder);
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }

        public void Dispose()
        {
            CultureInfo.CurrentCulture = _culture;
            // The recursive delete also removes anything the generator left in the folder.
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// A complex field is split into begin, separate and end markers, each in a run of its own.
        /// </summary>
        private static Run FieldCharRun(FieldCharValues type) => new Run(new FieldChar { FieldCharType = type });

        /// <summary>
        /// Writes a template-type package whatever the extension is, with four fields: a simple
        /// field with a MERGEFORMAT switch, a simple field whose property name is quoted, a complex
        /// field whose cached result is old, and the transcript field in its own paragraph.
        /// </summary>
        private string WriteTemplate(string name)
        {
            var path = Path.Combine(_folder, name);
            using (var doc = WordprocessingDocument.Create(path, WordprocessingDocumentType.Template))
            {
                var main = doc.AddMainDocumentPart();
                main.Document = new Document(new Body(
                    new Paragraph(new Run(new Text("Patient: ") { Space = SpaceProcessingModeValues.Preserve }),
                        new SimpleField(new Run(new Text("x"))) { Instruction = " DOCPROPERTY patientname \\* MERGEFORMAT " }),
                    new Paragraph(new Run(new Text("Born: ") { Space = SpaceProcessingModeValues.Preserve }),
                        new SimpleField(new Run(new Text("x"))) { Instruction = " DOCPROPERTY \"patientdob\" " }),
                    new Paragraph(new Run(new Text("Author: ") { Space = SpaceProcessingModeValues.Preserve }),
                        FieldCharRun(FieldCharValues.Begin),
                        new Run(new FieldCode(" DOCPROPERTY taskauthordisplayname ")),
                        FieldCharRun(FieldCharValues.Separate),
                        new Run(new Text("old")),
                        FieldCharRun(FieldCharValues.End)),
                    new Paragraph(new SimpleField(new Run(new Text("x"))) { Instruction = " DOCPROPERTY tasktranscriptdata " })));
            }
            return path;
        }

        /// <summary>
        /// Any author id resolves to the same display name. The transcript file is always found,
        /// its download completes at once, and its text is read back as the given RTF, which the
        /// refusal test passes as null.
        /// </summary>
        private DocumentGenerator CreateGenerator(string transcriptRtf)
        {
            var users = new Mock<IUserService>();
            users.Setup(u => u.GetUserByIdAsync(It.IsAny<Guid>())).ReturnsAsync(new ApiUser { DisplayName = "Ann Author" });
            var session = new Mock<ISession>();
            session.Setup(s => s.GetService<IUserService>()).Returns(users.Object);

            var transcriptFile = new ApiTaskFile { Id = Guid.NewGuid() };
            var transcripts = new Mock<ITranscriptionProvider>();
            transcripts.Setup(t => t.GetTranscriptionFile(It.IsAny<Client.API.Model.Task>())).Returns(transcriptFile);
            transcripts.Setup(t => t.EnsureFileIsDownloaded(transcriptFile)).Returns(System.Threading.Tasks.Task.CompletedTask);
            transcripts.Setup(t => t.GetUnencryptedText(transcriptFile)).Returns(transcriptRtf);

            return new DocumentGenerator(
                new DocumentTemplateManager(),
                new DocumentPropertyReplacer(),
                new DocumentTranscriptBuilder(transcripts.Object, new TranscriptionDocumentConverter()),
                new DocumentPropertyBuilder(session.Object),
                new DocumentPropertyFormatter(),
                new RichEditPdfExporter());
        }

        /// <summary>
        /// The custom attribute keys carry a field_ prefix, while the template asks for patientname
        /// and patientdob; the assertions expect each attribute to reach its field.
        /// </summary>
        private static DocumentInfo Info(string template) => new DocumentInfo
        {
            FileName = template,
            Task = new ModelTask
            {
                Author = Guid.NewGuid(),
                CustomAttributes = new Dictionary<string, string>
                {
                    { "field_patientname", "Jo Bloggs" },
                    { "field_patientdob", "2001-02-03" },
                },
            },
        };

        [Fact]
        public async System.Threading.Tasks.Task Template_fields_and_transcript_end_up_in_the_pdf()
        {
            var template = WriteTemplate("letter.dotx");

            var pdf = await CreateGenerator("{\\rtf1\\ansi Patient is well.\\par}").Generate(Info(template));

            // Code page 1252 turns each byte into one character, so the PDF header and the plain
            // text can be searched for in the returned bytes.
            var text = Encoding.GetEncoding(1252).GetString(pdf);
            Assert.StartsWith("%PDF", text);
            Assert.Contains("Patient: Jo Bloggs", text);
            // The expected text puts the day first, which the invariant culture's month-first
            // short date would not do.
            Assert.Contains("Born: 03/02/2001", text);
            Assert.Contains("Author: Ann Author", text);
            Assert.Contains("Patient is well.", text);
            Assert.DoesNotContain("tasktranscriptdata", text);
            // The complex field's cached result is replaced, not kept beside the new value.
            Assert.DoesNotContain("Author: old", text);
            // the working copy of the template is removed again
            Assert.Single(Directory.GetFiles(_folder));
        }

        [Fact]
        public async System.Threading.Tasks.Task A_template_that_is_not_a_dotx_is_refused()
        {
            // This writes the same template-type package as the test above; only the .docx name
            // differs.
            var template = WriteTemplate("letter.docx");

            var error = await Assert.ThrowsAsync<ApiException>(() => CreateGenerator(null).Generate(Info(template)));

            Assert.Equal(TalraLio.Core.ErrorCode.DocGenInvalidTemplate, error.ErrorCode);
        }

        [Fact]
        public void A_list_item_with_text_and_an_empty_span_keeps_its_text()
        {
            // A plain document whose only text is the placeholder that ReplaceDocumentTranscript
            // is told to replace with the HTML.
            var path = Path.Combine(_folder, "letter.docx");
            using (var doc = WordprocessingDocument.Create(path, WordprocessingDocumentType.Document))
            {
                doc.AddMainDocumentPart().Document = new Document(new Body(new Paragraph(new Run(new Text("TRANSCRIPT")))));
            }

            new DocumentPropertyReplacer().ReplaceDocumentTranscript(path, "<ul><li><span>Keep me</span><span>&nbsp;</span></li></ul>", "TRANSCRIPT");

            using (var doc = WordprocessingDocument.Open(path, false))
            {
                Assert.Contains("Keep me", doc.MainDocumentPart.Document.Body.InnerText);
            }
        }
    }
}
