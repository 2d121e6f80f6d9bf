/*
 * Holds the header of a resync and its own MessagePack formatter, which writes the four values as
 * a positional array and reads them back by index. Values are written in the same order as the
 * Deserialize cases, so reordering one side means reordering the other. Reading accepts arrays of
 * any length: missing trailing values keep their defaults and extra ones are skipped.
 */
using System;
using MessagePack;
using MessagePack.Formatters;

namespace TalraLio.Api.Sync.Contracts.Sync
{
    /// <summary>
    /// Header of a resync. IsFullRefresh says the data replaces everything the client holds.
    /// Keys: 0 UserGuid, 1 MaxTimestamp, 2 SyncTime, 3 IsFullRefresh.
    /// </summary>
    [MessagePackFormatter(typeof(ReSyncHeaderFormatter))]
    public partial class ReSyncHeader
    {
        public Guid UserGuid { get; set; }
        public long MaxTimestamp { get; set; }
        public DateTimeOffset SyncTime { get; set; }
        public bool IsFullRefresh { get; set; }

        internal sealed class ReSyncHeaderFormatter : IMessagePackFormatter<ReSyncHeader>
        {
            public void Serialize(ref MessagePackWriter writer, ReSyncHeader value, MessagePackSerializerOptions options)
            {
                if (value == null)
                {
                    writer.WriteNil();
                    return;
                }

                IFormatterResolver resolver = options.Resolver;
                // The count 4 must match the number of writes below. A mismatch leaves the next
                // reader out of step with the values that follow in the stream.
                writer.WriteArrayHeader(4);
                resolver.GetFormatterWithVerify<Guid>().Serialize(ref writer, value.UserGuid, options);
                writer.Write(value.MaxTimestamp);
                resolver.GetFormatterWithVerify<DateTimeOffset>().Serialize(ref writer, value.SyncTime, options);
                writer.Write(value.IsFullRefresh);
            }

            public ReSyncHeader Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
            {
                if (reader.TryReadNil())
                {
                    return null;
                }

                // Counts one level of nesting against the options' security limit. The Depth
                // decrement before returning restores it for the caller.
                options.Security.DepthStep(ref reader);
                IFormatterResolver resolver = options.Resolver;
                var length = reader.ReadArrayHeader();
                var result = new ReSyncHeader();
                // Reading by index means a three-element array, such as a header sent without
                // IsFullRefresh, leaves IsFullRefresh false.
                for (int i = 0; i < length; i++)
                {
                    switch (i)
                    {
                        case 0:
                            result.UserGuid = resolver.GetFormatterWithVerify<Guid>().Deserialize(ref reader, options);
                            break;
                        case 1:
                            result.MaxTimestamp = reader.ReadInt64();
                            break;
                        case 2:
                            result.SyncTime = resolver.GetFormatterWithVerify<DateTimeOffset>().Deserialize(ref reader, options);
                            break;
                        case 3:
                            result.IsFullRefresh = reader.ReadBoolean();
                            break;
                        default:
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
