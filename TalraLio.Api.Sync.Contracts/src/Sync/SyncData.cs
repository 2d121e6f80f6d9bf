/*
 * Bundles the seven lists of a sync or resync message and serializes them with a hand-written
 * MessagePack formatter, as a positional array in key order. Each list goes to the list formatter
 * the resolver supplies for its element type, so the element types' own formatters decide how
 * tasks, folders and the rest are written. On reading, any position that arrives as nil, and any
 * position missing from a short array, keeps the empty list made by the initializers.
 */
using System.Collections.Generic;
using MessagePack;
using MessagePack.Formatters;

namespace TalraLio.Api.Sync.Contracts.Sync
{
    /// <summary>
    /// The content of a sync or resync message. Every list starts empty, and a nil list on the wire
    /// leaves it empty, so readers can filter and walk them without null checks.
    /// Keys: 0 Tasks, 1 Folders, 2 LanguagesText, 3 FolderObjects, 4 ProductColumns, 5 UserRights, 6 Priorities.
    /// </summary>
    [MessagePackFormatter(typeof(SyncDataFormatter))]
    public partial class SyncData
    {
        /// <summary>
        /// The formatter depends on these initializers. Deserialize starts from a new instance and
        /// falls back to these lists, which keeps a nil or absent list empty instead of null.
        /// </summary>
        public List<ITaskResponse> Tasks { get; set; } = new List<ITaskResponse>();
        public List<FolderResponse> Folders { get; set; } = new List<FolderResponse>();
        public List<LanguagesTextResponse> LanguagesText { get; set; } = new List<LanguagesTextResponse>();
        public List<FolderObjectResponse> FolderObjects { get; set; } = new List<FolderObjectResponse>();
        public List<ProductColumnResponse> ProductColumns { get; set; } = new List<ProductColumnResponse>();
        public List<UserRightsResponse> UserRights { get; set; } = new List<UserRightsResponse>();
        public List<PriorityResponse> Priorities { get; set; } = new List<PriorityResponse>();

        internal sealed class SyncDataFormatter : IMessagePackFormatter<SyncData>
        {
            public void Serialize(ref MessagePackWriter writer, SyncData value, MessagePackSerializerOptions options)
            {
                if (value == null)
                {
                    writer.WriteNil();
                    return;
                }

                IFormatterResolver resolver = options.Resolver;
                // All seven lists are always written, empty ones included, so the array has seven
                // elements. The count must stay equal to the seven writes that follow.
                writer.WriteArrayHeader(7);
                resolver.GetFormatterWithVerify<List<ITaskResponse>>().Serialize(ref writer, value.Tasks, options);
                resolver.GetFormatterWithVerify<List<FolderResponse>>().Serialize(ref writer, value.Folders, options);
                resolver.GetFormatterWithVerify<List<LanguagesTextResponse>>().Serialize(ref writer, value.LanguagesText, options);
                resolver.GetFormatterWithVerify<List<FolderObjectResponse>>().Serialize(ref writer, value.FolderObjects, options);
                resolver.GetFormatterWithVerify<List<ProductColumnResponse>>().Serialize(ref writer, value.ProductColumns, options);
                resolver.GetFormatterWithVerify<List<UserRightsResponse>>().Serialize(ref writer, value.UserRights, options);
                resolver.GetFormatterWithVerify<List<PriorityResponse>>().Serialize(ref writer, value.Priorities, options);
            }

            public SyncData Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
            {
                if (reader.TryReadNil())
                {
                    return null;
                }

                // Raises the nesting depth under the security limit before the array is read,
                // because each list nests further values. The decrement before returning balances
                // it.
                options.Security.DepthStep(ref reader);
                IFormatterResolver resolver = options.Resolver;
                // A length below seven is accepted. With five elements, Tasks through
                // ProductColumns are read, and UserRights and Priorities stay empty.
                var length = reader.ReadArrayHeader();
                var result = new SyncData();
                for (int i = 0; i < length; i++)
                {
                    switch (i)
                    {
                        case 0:
                            // The null-coalescing fallback turns a nil list on the wire into the
                            // empty list already on the instance. Readers can then walk Tasks
                            // without a null check.
                            result.Tasks = resolver.GetFormatterWithVerify<List<ITaskResponse>>().Deserialize(ref reader, options) ?? result.Tasks;
                            break;
                        case 1:
                            result.Folders = resolver.GetFormatterWithVerify<List<FolderResponse>>().Deserialize(ref reader, options) ?? result.Folders;
                            break;
                        case 2:
                            result.LanguagesText = resolver.GetFormatterWithVerify<List<LanguagesTextResponse>>().Deserialize(ref reader, options) ?? result.LanguagesText;
                            break;
                        case 3:
                            result.FolderObjects = resolver.GetFormatterWithVerify<List<FolderObjectResponse>>().Deserialize(ref reader, options) ?? result.FolderObjects;
                            break;
                        case 4:
                            result.ProductColumns = resolver.GetFormatterWithVerify<List<ProductColumnResponse>>().Deserialize(ref reader, options) ?? result.ProductColumns;
                            break;
                        case 5:
                            result.UserRights = resolver.GetFormatterWithVerify<List<UserRightsResponse>>().Deserialize(ref reader, options) ?? result.UserRights;
                            break;
                        case 6:
                            result.Priorities = resolver.GetFormatterWithVerify<List<PriorityResponse>>().Deserialize(ref reader, options) ?? result.Priorities;
                            break;
                        default:
                            // Elements beyond the seventh are skipped whole, so a writer that
                            // sends extra lists does not break reading.
                            reader.Skip();
                            break;
                    }
                }

                reader.Depth--;
                return result;
            }
        }
    }
}
