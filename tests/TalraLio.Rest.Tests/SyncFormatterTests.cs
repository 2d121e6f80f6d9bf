/*
 * Serialises sync contracts to MessagePack and reads them back, then compares their fields. It
 * covers a full SyncMessage with task, folder, rights, column, priority and language entries, a
 * ReSyncResponse holding either a message or an error, and a raw union entry with a key that no
 * response type declares. RoundTrip uses the same Options for writing and reading, so each check
 * covers both directions together.
 */
using System;
using System.Collections.Generic;
using MessagePack;
using MessagePack.Resolvers;
using TalraLio.Api.Sync.Contracts.Sync;
using Xunit;

namespace TalraLio.Rest.Tests
{
    /// <summary>
    /// Sync messages round-trip through the generated formatters, resolved as the client's SignalR connection
    /// resolves them (the composite resolver of SyncServiceClient).
    /// </summary>
    public class SyncFormatterTests
    {
        /// <summary>
        /// CompositeResolver asks the resolvers in the order listed and uses the first formatter it
        /// finds for a type. The native Guid, DateTime and decimal formatters therefore take
        /// precedence over the later, more general resolvers.
        /// </summary>
        private static readonly MessagePackSerializerOptions Options = MessagePackSerializerOptions.Standard.WithResolver(
            CompositeResolver.Create(
                NativeGuidResolver.Instance,
                NativeDateTimeResolver.Instance,
                NativeDecimalResolver.Instance,
                BuiltinResolver.Instance,
                AttributeFormatterResolver.Instance,
                StandardResolverAllowPrivate.Instance,
                PrimitiveObjectResolver.Instance,
                DynamicContractlessObjectResolverAllowPrivate.Instance));

        private static T RoundTrip<T>(T value) =>
            MessagePackSerializer.Deserialize<T>(MessagePackSerializer.Serialize(value, Options), Options);

        [Fact]
        public void SyncMessage_RoundTripsTasksFoldersAndRights()
        {
            var userId = Guid.NewGuid();
            var company = Guid.NewGuid();
            var taskId = Guid.NewGuid();
            var deletedId = Guid.NewGuid();
            // Assert.Equal on DateTimeOffset compares the instant in time, so the checks below do
            // not prove that the +2 hour offset survives the round trip.
            var created = new DateTimeOffset(2024, 5, 6, 7, 8, 9, TimeSpan.FromHours(2));
            var message = new SyncMessage
            {
                Id = 42,
                Header = new SyncHeader { UserGuid = userId, MaxTimestamp = 9001, SyncTime = created },
                Data = new SyncData
                {
                    Tasks = new List<ITaskResponse>
                    {
                        new TaskResponse
                        {
                            // Tasks is typed as ITaskResponse, so the IsType checks below prove
                            // that the concrete TaskResponse and DeletedTaskResponse types are
                            // restored from the union.
                            TaskGuid = taskId, Title = "Dictation", CompanyGuid = company, LengthLong = 120,
                            CustomAttributes = new Dictionary<string, string> { { "Client", "ACME" } },
                            ClientCreationDate = created, EscalateIndicator = 2, AuxFileTimestamp = 1234567890123, WorkflowSetByUser = true,
                        },
                        new DeletedTaskResponse(deletedId),
                    },
                    Folders = new List<FolderResponse> { new FolderResponse { Guid = Guid.NewGuid(), Name = "Inbox", CompanyGuid = company, Visible = true } },
                    FolderObjects = new List<FolderObjectResponse> { new FolderObjectResponse(taskId, Guid.NewGuid(), false) },
                    UserRights = new List<UserRightsResponse> { new UserRightsResponse { UserId = userId, RightId = Guid.NewGuid() } },
                    ProductColumns = new List<ProductColumnResponse> { new ProductColumnResponse { Id = "title", MinWidth = 40, ColumnOrder = 3, MaxVersion = 7 } },
                    Priorities = new List<PriorityResponse> { new PriorityResponse { Id = Guid.NewGuid(), SortOrder = 1, EscalateType = 2, IsHighest = true } },
                    LanguagesText = new List<LanguagesTextResponse> { new LanguagesTextResponse { Guid = Guid.NewGuid(), Locale = 2057, Text = "Draft" } },
                },
            };

            var copy = RoundTrip(message);

            // The literals are written as 42UL, (byte)2 and (short)40 so each one has the
            // property's own type. Assert.Equal then compares values of the same type.
            Assert.Equal(42UL, copy.Id);
            Assert.Equal(userId, copy.Header.UserGuid);
            Assert.Equal(9001, copy.Header.MaxTimestamp);
            Assert.Equal(created, copy.Header.SyncTime);
            var task = Assert.IsType<TaskResponse>(copy.Data.Tasks[0]);
            Assert.Equal(taskId, task.TaskGuid);
            Assert.Equal("Dictation", task.Title);
            Assert.Equal(company, task.CompanyGuid);
            Assert.Equal(120, task.LengthLong);
            Assert.Equal("ACME", task.CustomAttributes["Client"]);
            Assert.Equal(created, task.ClientCreationDate);
            Assert.Equal((byte)2, task.EscalateIndicator);
            Assert.Equal(1234567890123, task.AuxFileTimestamp);
            Assert.True(task.WorkflowSetByUser);
            // ClientSentDate here and MinVersion below are never set, so they must read back as
            // null.
            Assert.Null(task.ClientSentDate);
            Assert.Equal(deletedId, Assert.IsType<DeletedTaskResponse>(copy.Data.Tasks[1]).TaskGuid);
            Assert.Equal("Inbox", copy.Data.Folders[0].Name);
            Assert.Equal(company, copy.Data.Folders[0].CompanyGuid);
            Assert.Equal(taskId, copy.Data.FolderObjects[0].ObjectGuid);
            Assert.Equal(userId, copy.Data.UserRights[0].UserId);
            Assert.Equal((short)40, copy.Data.ProductColumns[0].MinWidth);
            Assert.Equal(7, copy.Data.ProductColumns[0].MaxVersion);
            Assert.Null(copy.Data.ProductColumns[0].MinVersion);
            Assert.True(copy.Data.Priorities[0].IsHighest);
            Assert.Equal(2057, copy.Data.LanguagesText[0].Locale);
        }

        [Fact]
        public void ReSyncResponse_CarriesEitherTheDataOrTheError()
        {
            var data = RoundTrip(new ReSyncResponse
            {
                Message = new ReSyncMessage { Header = new ReSyncHeader { UserGuid = Guid.NewGuid(), IsFullRefresh = true, MaxTimestamp = 5 }, Data = new SyncData() },
            });
            // The error variant is placed in the same Message slot where the data variant goes.
            var error = RoundTrip(new ReSyncResponse { Message = new ReSyncError { ErrorCode = 17, ErrorMessage = "Client too old" } });

            Assert.True(data.IsSuccess());
            var header = ((ReSyncMessage)data.Message).Header;
            Assert.True(header.IsFullRefresh);
            Assert.Equal(5, header.MaxTimestamp);
            // Assert.Empty fails on null, so Tasks from a SyncData with no tasks set must come
            // back as an empty collection.
            Assert.Empty(((ReSyncMessage)data.Message).Data.Tasks);

            Assert.False(error.IsSuccess());
            var reSyncError = Assert.IsType<ReSyncError>(error.Message);
            Assert.Equal(17, reSyncError.ErrorCode);
            Assert.Equal("Client too old", reSyncError.ErrorMessage);
        }

        [Fact]
        public void UnknownUnionKey_IsSkippedAndReadAsNull()
        {
            // A task union written by a newer server with key 9 and some payload, inside a one-element list.
            var bytes = MessagePackSerializer.Serialize(new object[] { new object[] { 9, "future" } }, Options);

            // The outer array is read as the list, and its one inner two-element array is a union
            // entry of key and payload.
            var tasks = MessagePackSerializer.Deserialize<List<ITaskResponse>>(bytes, Options);

            Assert.Single(tasks);
            // The list keeps its one entry, and that entry is read as null rather than throwing.
            Assert.Null(tasks[0]);
        }
    }
}
