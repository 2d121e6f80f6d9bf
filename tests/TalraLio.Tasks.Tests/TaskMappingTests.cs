/*
 * Runs the module's ModelConverter with its real AutoMapper profile, first on an archived API task
 * with three files and then back again for an added attachment. Only the task id format helper is
 * mocked, and it always gives T-42, so TaskReference shows whether the profile takes its value
 * from that helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Moq;
using TalraLio.Client.API.Common.Wrappers;
using TalraLio.Client.Common.Infrastructure.Helpers;
using TalraLio.Module.Tasks;
using TalraLio.Module.Tasks.Mappings;
using TalraLio.NetCommon;
using Xunit;
using ApiTask = TalraLio.Client.API.Model.Task;

namespace TalraLio.Tasks.Tests
{
    // Job 4: the task window shows the API task through the module's mapping profile.
    public class TaskMappingTests
    {
        private static ModelConverter CreateConverter()
        {
            var format = new Mock<ITaskPropertiesFormatHelper>();
            format.Setup(f => f.GetTaskId(It.IsAny<ApiTask>())).Returns("T-42");
            var mapper = new MapperConfiguration(c => c.AddProfile(new MapperProfile(format.Object))).CreateMapper();
            return new ModelConverter(new Mock<IDateTimeWrapper>().Object, mapper);
        }

        private static ApiTask ArchivedTask()
        {
            // One author id is used for both Author and CreatedBy, with only AuthorName set, so
            // both display names must come from that name.
            var author = Guid.NewGuid();
            return new ApiTask
            {
                Id = Guid.NewGuid(),
                Author = author,
                AuthorName = "Ann Author",
                CreatedBy = author,
                Status = new Client.API.Model.Status { Id = PelriRo.DictationState.Archived },
                CustomAttributes = new Dictionary<string, string>(),
                Files = new List<Client.API.Model.TaskFile>
                {
                    new Client.API.Model.TaskFile { Id = Guid.NewGuid(), Type = 1, FilePath = "c:\\a\\letter.docx", AuxiliaryFile = new Client.API.Model.AuxiliaryFile { Type = 0, Name = "letter.docx" } },
                    new Client.API.Model.TaskFile { Id = Guid.NewGuid(), Type = 1, FilePath = "http://example.org", AuxiliaryFile = new Client.API.Model.AuxiliaryFile { Type = 1, Name = "http://example.org" } },
                    new Client.API.Model.TaskFile { Id = Guid.NewGuid(), Type = 1, FilePath = "c:\\a\\t.idx", AuxiliaryFile = new Client.API.Model.AuxiliaryFile { Type = 3, Name = "t.idx" } },
                },
            };
        }

        [Fact]
        public void Archived_task_maps_to_read_only_attachments_without_the_transcript()
        {
            var task = CreateConverter().Convert(ArchivedTask());

            Assert.Equal("T-42", task.TaskReference);
            Assert.Equal("Ann Author", task.RequestedByUser.DisplayName);
            Assert.Equal("Ann Author", task.CreatedByUser.DisplayName);
            // Three files map to two attachments, and HasTranscriptionIdx is set below, so one
            // file is taken out of the attachment list.
            Assert.Equal(2, task.Attachments.Length);
            // Every attachment is read-only for this archived task.
            Assert.All(task.Attachments, a => Assert.True(a.IsReadonly));
            Assert.True(task.Attachments[1].IsLink);
            Assert.True(task.HasTranscriptionIdx);
            Assert.Equal(TalraLio.Module.Tasks.Properties.Resources.StateArchived, task.Status.DisplayName);
        }

        [Fact]
        public void A_spreadsheet_added_to_a_task_is_saved_as_a_spreadsheet()
        {
            var converter = CreateConverter();
            var task = converter.Convert(ArchivedTask());
            // Replaces the mapped attachments with one new attachment marked Add, so the reverse
            // mapping must create a file for it.
            task.Attachments = new[] { new TalraLio.Module.Tasks.Models.Attachment { Id = Guid.NewGuid(), Name = "budget.xlsx", FileType = 5, Operation = TalraLio.Module.Tasks.Models.AttachmentOperation.Add } };

            var saved = converter.Convert(task);

            // The ?. operator skips files without an auxiliary file. Single demands exactly one
            // file named budget.xlsx, and that file's type must keep the attachment's FileType of
            // 5.
            Assert.Equal(5, saved.Files.Single(f => f.AuxiliaryFile?.Name == "budget.xlsx").AuxiliaryFile.Type);
        }

        [Fact]
        public void A_form_instance_id_that_is_not_a_guid_fails_the_mapping()
        {
            var apiTask = ArchivedTask();
            apiTask.CustomAttributes["BHFormInstanceId"] = "not-a-guid";

            // ThrowsAny accepts any exception type. GetBaseException unwraps whatever wrapping the
            // mapper adds, down to the exception whose message is expected to name the bad value.
            var error = Assert.ThrowsAny<Exception>(() => CreateConverter().Convert(apiTask));
            Assert.Contains("not-a-guid", error.GetBaseException().Message);
        }
    }
}
