/*
 * Holds the header of a pushed change, with a MessagePack formatter that writes UserGuid,
 * MaxTimestamp and SyncTime as a three-element array and reads them back by position. The layout
 * matches the first three keys of the resync header.
 */
using System;
using MessagePack;
using MessagePack.Formatters;

namespace TalraLio.Api.Sync.Contracts.Sync
{
    /// <summary>
    /// Header of a pushed change. Keys: 0 UserGuid, 1 MaxTimestamp, 2 SyncTime.
    /// </summary>
    [MessagePackFormatter(typeof(SyncHeaderFormatter))]
    public partial class SyncHeader
    {
        public Guid UserGuid { get; set; }
        public long MaxTimestamp { get; set; }
        public DateTimeOffset SyncTime { get; set; }

        internal sealed class SyncHeaderFormatter : IMessagePackFormatter<SyncHeader>
        {
            public void Serialize(ref MessagePackWriter writer, SyncHeader value, MessagePackSerializerOptions options)
            {
                if (value == null)
                {
                    writer.WriteNil();
                    return;
                }

                IFormatterResolver resolver = options.Resolver;
                // Three must equal the number of values written after it, or the next reader loses
                // its place in the stream.
                writer.WriteArrayHeader(3);
                resolver.GetFormatterWithVerify<Guid>().Serialize(ref writer, value.UserGuid, options);
                writer.Write(value.MaxTimestamp);
                resolver.GetFormatterWithVerify<DateTimeOffset>().Serialize(ref writer, value.SyncTime, options);
            }

            public SyncHeader Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
            {
                if (reader.TryReadNil())
                {
                    return null;
                }

                // Steps the nesting depth against the configured limit before the array is read.
                // Depth is lowered again just before returning, so each successful read leaves the
                // depth as it found it.
                options.Security.DepthStep(ref reader);
                IFormatterResolver resolver = options.Resolver;
                var length = reader.ReadArrayHeader();
                var result = new SyncHeader();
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
                        // Values past index 2 are skipped whole, so a longer array still reads. A
                        // shorter one leaves the missing fields at their defaults, for example a
                        // zero MaxTimestamp.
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
