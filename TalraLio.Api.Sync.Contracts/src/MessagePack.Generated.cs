/*
 * Reads and writes the sync contract types as MessagePack arrays whose elements are identified
 * only by position. GeneratedMessagePackResolver.Instance answers GetFormatter<T> through the
 * per-type FormatterCache. That cache's static constructor asks
 * GeneratedMessagePackResolverGetFormatterHelper to map the type to an integer and then to a new
 * formatter, or to null for types it does not know. Each object formatter writes nil for null, or
 * an array header followed by its members in index order. On reading, it fills members by index,
 * skips extra elements and looks up nested types through options.Resolver. The two union
 * formatters wrap a concrete value in a two-element array of key and body.
 */
using System;
using System.Runtime.InteropServices;
using MessagePack;

namespace MessagePack
{
    using System;
    using MessagePack;

    /// <summary>
    /// Knows only the types listed in the helper's lookup. For any other T it yields a null
    /// formatter, which under the IFormatterResolver convention tells a composite resolver to try
    /// its next resolver.
    /// </summary>
    internal class GeneratedMessagePackResolver : global::MessagePack.IFormatterResolver
    {
        /// <summary>
        /// Private, so Instance is the only way to get a resolver. The resolver holds no state of
        /// its own; all caching lives in FormatterCache&lt;T&gt;.
        /// </summary>
        GeneratedMessagePackResolver()
        {

        }

        /// <summary>
        /// Reads the formatter cached for T. The first call for a given T runs that cache's static
        /// constructor, and later calls only read the field. A null result means this resolver has
        /// no formatter for T.
        /// </summary>
        public global::MessagePack.Formatters.IMessagePackFormatter<T> GetFormatter<T>()
        {
            return FormatterCache<T>.Formatter;
        }

        /// <summary>
        /// Shared instance to pass wherever an IFormatterResolver is needed, for example when
        /// building composite resolvers or MessagePackSerializerOptions.
        /// </summary>
        public static readonly global::MessagePack.IFormatterResolver Instance = new GeneratedMessagePackResolver();

        /// <summary>
        /// Each closed generic class FormatterCache&lt;T&gt; is a separate cache slot. The runtime
        /// runs its static constructor once per T before Formatter is first read, so the helper
        /// lookup happens once per type without explicit locking.
        /// </summary>
        static class FormatterCache<T>
        {
            /// <summary>
            /// Stays null when the helper does not recognise T.
            /// </summary>
            internal static readonly global::MessagePack.Formatters.IMessagePackFormatter<T> Formatter;

            static FormatterCache()
            {
                // The helper returns object so that one switch can serve every type. For example,
                // typeof(ClientVersion) maps to key 10 and yields a ClientVersionFormatter
                // instance.
                var f = GeneratedMessagePackResolverGetFormatterHelper.GetFormatter(typeof(T));
                // For unknown types this branch is not taken, and Formatter keeps its default null
                // instead of the cast failing.
                if (f != null)
                {
                    // The cast holds because each case of the helper builds the formatter for
                    // exactly the type mapped to that key.
                    Formatter = (global::MessagePack.Formatters.IMessagePackFormatter<T>)f;
                }
            }
        }
    }

    /// <summary>
    /// Dispatches in two steps: a Dictionary from Type to a small integer, then a switch on that
    /// integer that constructs the formatter. The numbers in lookup and the case labels must be
    /// changed together. A type added to lookup without a matching case falls to default and
    /// resolves to null.
    /// </summary>
    internal static class GeneratedMessagePackResolverGetFormatterHelper
    {
        /// <summary>
        /// Filled once in the static constructor and only read after that.
        /// </summary>
        static readonly global::System.Collections.Generic.Dictionary<Type, int> lookup;

        static GeneratedMessagePackResolverGetFormatterHelper()
        {
            // The capacity of 27 equals the entry count, keys 0 to 26, so the table does not grow
            // while it is filled. Keys are matched by exact Type equality, so a subclass of a
            // listed type gets no entry. A collection of a type not listed, such as
            // List<SyncData>, also gets no entry.
            lookup = new global::System.Collections.Generic.Dictionary<Type, int>(27)
            {
                {typeof(global::System.Collections.Generic.Dictionary<string, string>), 0 },
                {typeof(global::System.Collections.Generic.List<global::TalraLio.Api.Sync.Contracts.Sync.FolderObjectResponse>), 1 },
                {typeof(global::System.Collections.Generic.List<global::TalraLio.Api.Sync.Contracts.Sync.FolderResponse>), 2 },
                {typeof(global::System.Collections.Generic.List<global::TalraLio.Api.Sync.Contracts.Sync.LanguagesTextResponse>), 3 },
                {typeof(global::System.Collections.Generic.List<global::TalraLio.Api.Sync.Contracts.Sync.PriorityResponse>), 4 },
                {typeof(global::System.Collections.Generic.List<global::TalraLio.Api.Sync.Contracts.Sync.ProductColumnResponse>), 5 },
                {typeof(global::System.Collections.Generic.List<global::TalraLio.Api.Sync.Contracts.Sync.UserRightsResponse>), 6 },
                {typeof(global::System.Collections.Generic.List<global::TalraLio.Api.Sync.Contracts.Sync.ITaskResponse>), 7 },
                {typeof(global::TalraLio.Api.Sync.Contracts.Sync.IReSyncMessage), 8 },
                {typeof(global::TalraLio.Api.Sync.Contracts.Sync.ITaskResponse), 9 },
                {typeof(global::TalraLio.Api.Sync.Contracts.Sync.ClientVersion), 10 },
                {typeof(global::TalraLio.Api.Sync.Contracts.Sync.DeletedTaskResponse), 11 },
                {typeof(global::TalraLio.Api.Sync.Contracts.Sync.FolderObjectResponse), 12 },
                {typeof(global::TalraLio.Api.Sync.Contracts.Sync.FolderResponse), 13 },
                {typeof(global::TalraLio.Api.Sync.Contracts.Sync.LanguagesTextResponse), 14 },
                {typeof(global::TalraLio.Api.Sync.Contracts.Sync.PriorityResponse), 15 },
                {typeof(global::TalraLio.Api.Sync.Contracts.Sync.ProductColumnResponse), 16 },
                {typeof(global::TalraLio.Api.Sync.Contracts.Sync.ReSyncError), 17 },
                {typeof(global::TalraLio.Api.Sync.Contracts.Sync.ReSyncHeader), 18 },
                {typeof(global::TalraLio.Api.Sync.Contracts.Sync.ReSyncMessage), 19 },
                {typeof(global::TalraLio.Api.Sync.Contracts.Sync.ReSyncResponse), 20 },
                {typeof(global::TalraLio.Api.Sync.Contracts.Sync.SessionResponse), 21 },
                {typeof(global::TalraLio.Api.Sync.Contracts.Sync.SyncData), 22 },
                {typeof(global::TalraLio.Api.Sync.Contracts.Sync.SyncHeader), 23 },
                {typeof(global::TalraLio.Api.Sync.Contracts.Sync.SyncMessage), 24 },
                {typeof(global::TalraLio.Api.Sync.Contracts.Sync.TaskResponse), 25 },
                {typeof(global::TalraLio.Api.Sync.Contracts.Sync.UserRightsResponse), 26 },
            };
        }

        /// <summary>
        /// Builds a new formatter object on every call. FormatterCache&lt;T&gt; calls it once per
        /// type, so through the resolver each formatter is built once and then reused.
        /// </summary>
        internal static object GetFormatter(Type t)
        {
            int key;
            // Unknown types return null before the switch is reached.
            if (!lookup.TryGetValue(t, out key)) return null;

            switch (key)
            {
                // Keys 0 to 7 are collection types handled by the library's DictionaryFormatter
                // and ListFormatter. Those formatters fetch their element formatter from
                // options.Resolver at use time, so each element type must itself be resolvable.
                // Keys 9 to 26 cover the element types used here.
                case 0: return new global::MessagePack.Formatters.DictionaryFormatter<string, string>();
                case 1: return new global::MessagePack.Formatters.ListFormatter<global::TalraLio.Api.Sync.Contracts.Sync.FolderObjectResponse>();
                case 2: return new global::MessagePack.Formatters.ListFormatter<global::TalraLio.Api.Sync.Contracts.Sync.FolderResponse>();
                case 3: return new global::MessagePack.Formatters.ListFormatter<global::TalraLio.Api.Sync.Contracts.Sync.LanguagesTextResponse>();
                case 4: return new global::MessagePack.Formatters.ListFormatter<global::TalraLio.Api.Sync.Contracts.Sync.PriorityResponse>();
                case 5: return new global::MessagePack.Formatters.ListFormatter<global::TalraLio.Api.Sync.Contracts.Sync.ProductColumnResponse>();
                case 6: return new global::MessagePack.Formatters.ListFormatter<global::TalraLio.Api.Sync.Contracts.Sync.UserRightsResponse>();
                // Elements of List<ITaskResponse> go through the union formatter at key 9. Each
                // element therefore carries its own key and can be either a TaskResponse or a
                // DeletedTaskResponse within the same list.
                case 7: return new global::MessagePack.Formatters.ListFormatter<global::TalraLio.Api.Sync.Contracts.Sync.ITaskResponse>();
                // Keys 8 and 9 are interfaces. Their formatters write a type key in front of the
                // body so the reader knows which class to build.
                case 8: return new TalraLio.Api.Sync.Contracts.Sync.IReSyncMessageFormatter();
                case 9: return new TalraLio.Api.Sync.Contracts.Sync.ITaskResponseFormatter();
                case 10: return new TalraLio.Api.Sync.Contracts.Sync.ClientVersionFormatter();
                case 11: return new TalraLio.Api.Sync.Contracts.Sync.DeletedTaskResponseFormatter();
                case 12: return new TalraLio.Api.Sync.Contracts.Sync.FolderObjectResponseFormatter();
                case 13: return new TalraLio.Api.Sync.Contracts.Sync.FolderResponseFormatter();
                case 14: return new TalraLio.Api.Sync.Contracts.Sync.LanguagesTextResponseFormatter();
                case 15: return new TalraLio.Api.Sync.Contracts.Sync.PriorityResponseFormatter();
                case 16: return new TalraLio.Api.Sync.Contracts.Sync.ProductColumnResponseFormatter();
                case 17: return new TalraLio.Api.Sync.Contracts.Sync.ReSyncErrorFormatter();
                // ReSyncHeader, SyncData and SyncHeader use formatter classes nested inside those
                // types, not classes from the namespace below.
                case 18: return new global::TalraLio.Api.Sync.Contracts.Sync.ReSyncHeader.ReSyncHeaderFormatter();
                case 19: return new TalraLio.Api.Sync.Contracts.Sync.ReSyncMessageFormatter();
                case 20: return new TalraLio.Api.Sync.Contracts.Sync.ReSyncResponseFormatter();
                case 21: return new TalraLio.Api.Sync.Contracts.Sync.SessionResponseFormatter();
                case 22: return new global::TalraLio.Api.Sync.Contracts.Sync.SyncData.SyncDataFormatter();
                case 23: return new global::TalraLio.Api.Sync.Contracts.Sync.SyncHeader.SyncHeaderFormatter();
                case 24: return new TalraLio.Api.Sync.Contracts.Sync.SyncMessageFormatter();
                case 25: return new TalraLio.Api.Sync.Contracts.Sync.TaskResponseFormatter();
                case 26: return new TalraLio.Api.Sync.Contracts.Sync.UserRightsResponseFormatter();
                // Reached only if lookup holds a number that has no case here.
                default: return null;
            }
        }
    }
}

#pragma warning restore 168, 219, 414

namespace TalraLio.Api.Sync.Contracts.Sync
{
    using System;
    using MessagePack;

    /// <summary>
    /// Writes a four-element array [Major, Minor, Patch, ApplicationId]. For example, version 3.1.7
    /// with id "app" becomes [3, 1, 7, "app"].
    /// </summary>
    internal sealed class ClientVersionFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::TalraLio.Api.Sync.Contracts.Sync.ClientVersion>
    {

        public void Serialize(ref MessagePackWriter writer, global::TalraLio.Api.Sync.Contracts.Sync.ClientVersion value, MessagePackSerializerOptions options)
        {
            // A null value is written as a single nil token, which Deserialize turns back into
            // null through TryReadNil.
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            // Taken from options rather than fixed in this class, so strings and nested types use
            // whatever resolver the caller configured.
            IFormatterResolver formatterResolver = options.Resolver;
            // The count must equal the number of values written below. If it did not, a reader
            // would misalign every value that follows in the stream.
            writer.WriteArrayHeader(4);
            writer.Write(value.Major);
            writer.Write(value.Minor);
            writer.Write(value.Patch);
            // GetFormatterWithVerify throws when the resolver has no formatter for the type,
            // rather than returning null.
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ApplicationId, options);
        }

        public global::TalraLio.Api.Sync.Contracts.Sync.ClientVersion Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            // Consumes the nil token if one is present. Otherwise the reader stays positioned at
            // the array header.
            if (reader.TryReadNil())
            {
                return null;
            }

            // Raises reader.Depth and throws once it passes the limit in options.Security, which
            // bounds recursion on deeply nested input. The decrement before the return balances it
            // for sibling values.
            options.Security.DepthStep(ref reader);
            IFormatterResolver formatterResolver = options.Resolver;
            // The element count comes from the data, not from this class, so writers with fewer or
            // more members can still be read.
            var length = reader.ReadArrayHeader();
            // Locals start at their defaults, so members missing from a short array keep them. For
            // example, [2, 5] yields Major 2, Minor 5, Patch 0 and a null ApplicationId.
            var __Major__ = default(int);
            var __Minor__ = default(int);
            var __Patch__ = default(int);
            var __ApplicationId__ = default(string);

            for (int i = 0; i < length; i++)
            {
                // Index i selects the member. The positions must match the order in which
                // Serialize writes them, because the data carries no member names.
                switch (i)
                {
                case 0:
                    __Major__ = reader.ReadInt32();
                    break;
                case 1:
                    __Minor__ = reader.ReadInt32();
                    break;
                case 2:
                    __Patch__ = reader.ReadInt32();
                    break;
                case 3:
                    __ApplicationId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                    break;
                default:
                    // Elements beyond index 3 are consumed with Skip, which reads past one whole
                    // value, including any nested array or map. A six-element array therefore
                    // still leaves the reader at the next value.
                    reader.Skip();
                    break;
                }
            }

            // The instance is created after the loop, through the parameterless constructor and
            // property setters, using whatever the locals hold at that point.
            var ____result = new global::TalraLio.Api.Sync.Contracts.Sync.ClientVersion();
            ____result.Major = __Major__;
            ____result.Minor = __Minor__;
            ____result.Patch = __Patch__;
            ____result.ApplicationId = __ApplicationId__;
            // Restores the depth counter raised by DepthStep before control returns to the
            // enclosing formatter.
            reader.Depth--;
            return ____result;
        }
    }

    /// <summary>
    /// Writes the single-element array [TaskGuid]. It is also the key-1 case of
    /// ITaskResponseFormatter, so a deleted task inside a task list appears on the wire as [1,
    /// [guid]].
    /// </summary>
    internal sealed class DeletedTaskResponseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::TalraLio.Api.Sync.Contracts.Sync.DeletedTaskResponse>
    {

        public void Serialize(ref MessagePackWriter writer, global::TalraLio.Api.Sync.Contracts.Sync.DeletedTaskResponse value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            IFormatterResolver formatterResolver = options.Resolver;
            writer.WriteArrayHeader(1);
            // The Guid is written by the resolver's Guid formatter, not by a direct writer call.
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.TaskGuid, options);
        }

        public global::TalraLio.Api.Sync.Contracts.Sync.DeletedTaskResponse Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // Depth is raised only after the nil check, so a nil value needs no matching
            // decrement.
            options.Security.DepthStep(ref reader);
            IFormatterResolver formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            // If the array is empty, TaskGuid keeps default(Guid) and the response is still built.
            var __TaskGuid__ = default(global::System.Guid);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                case 0:
                    // The Guid formatter reads exactly one value, so the loop index stays in step
                    // with the elements.
                    __TaskGuid__ = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                    break;
                default:
                    // Elements after the first are skipped, so a longer array from a newer writer
                    // still reads.
                    reader.Skip();
                    break;
                }
            }

            // The value is passed to the constructor instead of a setter. Changing that
            // constructor's parameters requires changing this call.
            var ____result = new global::TalraLio.Api.Sync.Contracts.Sync.DeletedTaskResponse(__TaskGuid__);
            reader.Depth--;
            return ____result;
        }
    }

    /// <summary>
    /// Writes [ObjectGuid, OutputFolder, Deleted]. This is the element type of
    /// List&lt;FolderObjectResponse&gt; at helper key 1.
    /// </summary>
    internal sealed class FolderObjectResponseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::TalraLio.Api.Sync.Contracts.Sync.FolderObjectResponse>
    {

        public void Serialize(ref MessagePackWriter writer, global::TalraLio.Api.Sync.Contracts.Sync.FolderObjectResponse value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            IFormatterResolver formatterResolver = options.Resolver;
            writer.WriteArrayHeader(3);
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.ObjectGuid, options);
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.OutputFolder, options);
            // Booleans are written directly as MessagePack true or false.
            writer.Write(value.Deleted);
        }

        public global::TalraLio.Api.Sync.Contracts.Sync.FolderObjectResponse Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // DepthStep goes here so that nested Guid reads count one level deeper than this
            // object.
            options.Security.DepthStep(ref reader);
            IFormatterResolver formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            // Each local keeps its default when its index is absent. For example, a two-element
            // array leaves Deleted false.
            var __ObjectGuid__ = default(global::System.Guid);
            var __OutputFolder__ = default(global::System.Guid);
            var __Deleted__ = default(bool);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                case 0:
                    __ObjectGuid__ = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                    break;
                case 1:
                    __OutputFolder__ = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                    break;
                case 2:
                    // The bool at index 2 is read straight from the reader, because no resolver
                    // lookup is needed for primitives.
                    __Deleted__ = reader.ReadBoolean();
                    break;
                default:
                    reader.Skip();
                    break;
                }
            }

            // The object is built through a constructor in the order ObjectGuid, OutputFolder,
            // Deleted. The two Guid arguments have the same type, so swapping them would still
            // compile but would exchange the values.
            var ____result = new global::TalraLio.Api.Sync.Contracts.Sync.FolderObjectResponse(__ObjectGuid__, __OutputFolder__, __Deleted__);
            reader.Depth--;
            return ____result;
        }
    }

    /// <summary>
    /// Writes a ten-element array in this order: Guid, Parent, Name, Type, Visible, FolderOrder,
    /// Deleted, Owner, UserFolder, CompanyGuid.
    /// </summary>
    internal sealed class FolderResponseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::TalraLio.Api.Sync.Contracts.Sync.FolderResponse>
    {

        public void Serialize(ref MessagePackWriter writer, global::TalraLio.Api.Sync.Contracts.Sync.FolderResponse value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            IFormatterResolver formatterResolver = options.Resolver;
            // Ten values follow, indices 0 to 9, matching the switch in Deserialize.
            writer.WriteArrayHeader(10);
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.Guid, options);
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.Parent, options);
            // A null Name is written as nil by the string formatter and read back as null.
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Name, options);
            writer.Write(value.Type);
            writer.Write(value.Visible);
            writer.Write(value.FolderOrder);
            writer.Write(value.Deleted);
            // Nullable Guids go through the resolver's nullable formatter, which writes nil for
            // null and the Guid otherwise. The slot is always present, so later positions never
            // shift.
            formatterResolver.GetFormatterWithVerify<global::System.Guid?>().Serialize(ref writer, value.Owner, options);
            writer.Write(value.UserFolder);
            formatterResolver.GetFormatterWithVerify<global::System.Guid?>().Serialize(ref writer, value.CompanyGuid, options);
        }

        public global::TalraLio.Api.Sync.Contracts.Sync.FolderResponse Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            IFormatterResolver formatterResolver = options.Resolver;
            // If a writer sends only the first seven elements, Owner and CompanyGuid stay null and
            // UserFolder stays false.
            var length = reader.ReadArrayHeader();
            var __Guid__ = default(global::System.Guid);
            var __Parent__ = default(global::System.Guid);
            var __Name__ = default(string);
            var __Type__ = default(int);
            var __Visible__ = default(bool);
            var __FolderOrder__ = default(int);
            var __Deleted__ = default(bool);
            var __Owner__ = default(global::System.Guid?);
            var __UserFolder__ = default(bool);
            var __CompanyGuid__ = default(global::System.Guid?);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                case 0:
                    __Guid__ = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                    break;
                case 1:
                    __Parent__ = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                    break;
                case 2:
                    __Name__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                    break;
                case 3:
                    // Type and FolderOrder are 32-bit ints read directly. ReadInt32 accepts any
                    // MessagePack integer encoding whose value fits.
                    __Type__ = reader.ReadInt32();
                    break;
                case 4:
                    __Visible__ = reader.ReadBoolean();
                    break;
                case 5:
                    __FolderOrder__ = reader.ReadInt32();
                    break;
                case 6:
                    __Deleted__ = reader.ReadBoolean();
                    break;
                case 7:
                    // Reads either nil, giving null, or a Guid.
                    __Owner__ = formatterResolver.GetFormatterWithVerify<global::System.Guid?>().Deserialize(ref reader, options);
                    break;
                case 8:
                    __UserFolder__ = reader.ReadBoolean();
                    break;
                case 9:
                    __CompanyGuid__ = formatterResolver.GetFormatterWithVerify<global::System.Guid?>().Deserialize(ref reader, options);
                    break;
                default:
                    reader.Skip();
                    break;
                }
            }

            // Members are assigned through setters after all elements have been read.
            var ____result = new global::TalraLio.Api.Sync.Contracts.Sync.FolderResponse();
            ____result.Guid = __Guid__;
            ____result.Parent = __Parent__;
            ____result.Name = __Name__;
            ____result.Type = __Type__;
            ____result.Visible = __Visible__;
            ____result.FolderOrder = __FolderOrder__;
            ____result.Deleted = __Deleted__;
            ____result.Owner = __Owner__;
            ____result.UserFolder = __UserFolder__;
            ____result.CompanyGuid = __CompanyGuid__;
            reader.Depth--;
            return ____result;
        }
    }

    /// <summary>
    /// Writes [Guid, Locale, Text, Deleted], where Locale is an int and Text is a string.
    /// </summary>
    internal sealed class LanguagesTextResponseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::TalraLio.Api.Sync.Contracts.Sync.LanguagesTextResponse>
    {

        public void Serialize(ref MessagePackWriter writer, global::TalraLio.Api.Sync.Contracts.Sync.LanguagesTextResponse value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            IFormatterResolver formatterResolver = options.Resolver;
            writer.WriteArrayHeader(4);
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.Guid, options);
            // writer.Write(int) picks the smallest integer encoding for the value, so small locale
            // numbers take a single byte.
            writer.Write(value.Locale);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Text, options);
            writer.Write(value.Deleted);
        }

        public global::TalraLio.Api.Sync.Contracts.Sync.LanguagesTextResponse Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            IFormatterResolver formatterResolver = options.Resolver;
            // An element count of 2 leaves Text null and Deleted false.
            var length = reader.ReadArrayHeader();
            var __Guid__ = default(global::System.Guid);
            var __Locale__ = default(int);
            var __Text__ = default(string);
            var __Deleted__ = default(bool);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                case 0:
                    __Guid__ = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                    break;
                case 1:
                    // Reads the locale integer regardless of which integer width was used to write
                    // it, as long as the value fits an int.
                    __Locale__ = reader.ReadInt32();
                    break;
                case 2:
                    // Text may be nil, which gives null.
                    __Text__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                    break;
                case 3:
                    __Deleted__ = reader.ReadBoolean();
                    break;
                default:
                    reader.Skip();
                    break;
                }
            }

            // Built through property setters after the loop.
            var ____result = new global::TalraLio.Api.Sync.Contracts.Sync.LanguagesTextResponse();
            ____result.Guid = __Guid__;
            ____result.Locale = __Locale__;
            ____result.Text = __Text__;
            ____result.Deleted = __Deleted__;
            reader.Depth--;
            return ____result;
        }
    }

    /// <summary>
    /// Writes a ten-element array made of three Guids (Id, DescriptionId, IconGuid), three ints
    /// (SortOrder, Colour, EscalateType) and four booleans (IsDefault, IsHighest, IsDefaultDueBy,
    /// Deleted), interleaved in the order written below.
    /// </summary>
    internal sealed class PriorityResponseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::TalraLio.Api.Sync.Contracts.Sync.PriorityResponse>
    {

        public void Serialize(ref MessagePackWriter writer, global::TalraLio.Api.Sync.Contracts.Sync.PriorityResponse value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            IFormatterResolver formatterResolver = options.Resolver;
            // The header count must move together with any member added or removed below.
            writer.WriteArrayHeader(10);
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.Id, options);
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.DescriptionId, options);
            writer.Write(value.SortOrder);
            writer.Write(value.Colour);
            // IconGuid sits at index 4, between Colour and IsDefault. Its position must match case
            // 4 in Deserialize.
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.IconGuid, options);
            writer.Write(value.IsDefault);
            writer.Write(value.IsHighest);
            writer.Write(value.IsDefaultDueBy);
            writer.Write(value.Deleted);
            // EscalateType is last, at index 9. A new member would be appended at index 10 with
            // the count raised to 11, which readers that only know ten members skip through their
            // default branch.
            writer.Write(value.EscalateType);
        }

        public global::TalraLio.Api.Sync.Contracts.Sync.PriorityResponse Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            IFormatterResolver formatterResolver = options.Resolver;
            // The element count is taken from the data, so an older eight-element array leaves
            // Deleted false and EscalateType 0.
            var length = reader.ReadArrayHeader();
            var __Id__ = default(global::System.Guid);
            var __DescriptionId__ = default(global::System.Guid);
            var __SortOrder__ = default(int);
            var __Colour__ = default(int);
            var __IconGuid__ = default(global::System.Guid);
            var __IsDefault__ = default(bool);
            var __IsHighest__ = default(bool);
            var __IsDefaultDueBy__ = default(bool);
            var __Deleted__ = default(bool);
            var __EscalateType__ = default(int);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                case 0:
                    __Id__ = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                    break;
                case 1:
                    __DescriptionId__ = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                    break;
                case 2:
                    // SortOrder and Colour are plain ints.
                    __SortOrder__ = reader.ReadInt32();
                    break;
                case 3:
                    __Colour__ = reader.ReadInt32();
                    break;
                case 4:
                    __IconGuid__ = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                    break;
                case 5:
                    __IsDefault__ = reader.ReadBoolean();
                    break;
                case 6:
                    __IsHighest__ = reader.ReadBoolean();
                    break;
                case 7:
                    __IsDefaultDueBy__ = reader.ReadBoolean();
                    break;
                case 8:
                    __Deleted__ = reader.ReadBoolean();
                    break;
                case 9:
                    // Index 9 is the last index this reader knows. Anything after it is skipped.
                    __EscalateType__ = reader.ReadInt32();
                    break;
                default:
                    reader.Skip();
                    break;
                }
            }

            // All ten members are assigned through setters.
            var ____result = new global::TalraLio.Api.Sync.Contracts.Sync.PriorityResponse();
            ____result.Id = __Id__;
            ____result.DescriptionId = __DescriptionId__;
            ____result.SortOrder = __SortOrder__;
            ____result.Colour = __Colour__;
            ____result.IconGuid = __IconGuid__;
            ____result.IsDefault = __IsDefault__;
            ____result.IsHighest = __IsHighest__;
            ____result.IsDefaultDueBy = __IsDefaultDueBy__;
            ____result.Deleted = __Deleted__;
            ____result.EscalateType = __EscalateType__;
            reader.Depth--;
            return ____result;
        }
    }

    /// <summary>
    /// Writes a sixteen-element array that mixes 32-bit ints, 16-bit shorts, strings, Guids, a
    /// nullable Guid and nullable ints, in the order written below.
    /// </summary>
    internal sealed class ProductColumnResponseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::TalraLio.Api.Sync.Contracts.Sync.ProductColumnResponse>
    {

        public void Serialize(ref MessagePackWriter writer, global::TalraLio.Api.Sync.Contracts.Sync.ProductColumnResponse value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            IFormatterResolver formatterResolver = options.Resolver;
            // Sixteen values follow, indices 0 to 15.
            writer.WriteArrayHeader(16);
            writer.Write(value.FolderType);
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.Guid, options);
            // Id and SourceId are strings here, while Guid at index 1 is the Guid member.
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Id, options);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.SourceId, options);
            writer.Write(value.DefaultColumn);
            writer.Write(value.DefaultWidth);
            writer.Write(value.ColumnType);
            // MinWidth and ColumnOrder are shorts. writer.Write(short) and ReadInt16 keep them
            // 16-bit in the object, while the wire uses the same compact integer encoding as ints.
            writer.Write(value.MinWidth);
            writer.Write(value.Visible);
            writer.Write(value.ColumnOrder);
            writer.Write(value.Deleted);
            // Right is a nullable Guid, written as nil when there is no value.
            formatterResolver.GetFormatterWithVerify<global::System.Guid?>().Serialize(ref writer, value.Right, options);
            // MinVersion and MaxVersion are nullable ints, so each is either nil or an integer. A
            // missing bound stays null after reading rather than becoming 0.
            formatterResolver.GetFormatterWithVerify<int?>().Serialize(ref writer, value.MinVersion, options);
            formatterResolver.GetFormatterWithVerify<int?>().Serialize(ref writer, value.MaxVersion, options);
            writer.Write(value.ProductCode);
            // Description at the final index 15 is a Guid, not text.
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.Description, options);
        }

        public global::TalraLio.Api.Sync.Contracts.Sync.ProductColumnResponse Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            IFormatterResolver formatterResolver = options.Resolver;
            // A writer that sends fewer than sixteen elements leaves the trailing members at their
            // defaults. For example, with twelve elements, MinVersion, MaxVersion, ProductCode and
            // Description keep their defaults.
            var length = reader.ReadArrayHeader();
            var __FolderType__ = default(int);
            var __Guid__ = default(global::System.Guid);
            var __Id__ = default(string);
            var __SourceId__ = default(string);
            var __DefaultColumn__ = default(bool);
            var __DefaultWidth__ = default(int);
            var __ColumnType__ = default(int);
            var __MinWidth__ = default(short);
            var __Visible__ = default(bool);
            var __ColumnOrder__ = default(short);
            var __Deleted__ = default(bool);
            var __Right__ = default(global::System.Guid?);
            var __MinVersion__ = default(int?);
            var __MaxVersion__ = default(int?);
            var __ProductCode__ = default(int);
            var __Description__ = default(global::System.Guid);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                case 0:
                    __FolderType__ = reader.ReadInt32();
                    break;
                case 1:
                    __Guid__ = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                    break;
                case 2:
                    __Id__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                    break;
                case 3:
                    __SourceId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                    break;
                case 4:
                    __DefaultColumn__ = reader.ReadBoolean();
                    break;
                case 5:
                    __DefaultWidth__ = reader.ReadInt32();
                    break;
                case 6:
                    __ColumnType__ = reader.ReadInt32();
                    break;
                case 7:
                    // ReadInt16 matches the short local that MinWidth is stored in.
                    __MinWidth__ = reader.ReadInt16();
                    break;
                case 8:
                    __Visible__ = reader.ReadBoolean();
                    break;
                case 9:
                    // ColumnOrder is also a short and is read with ReadInt16.
                    __ColumnOrder__ = reader.ReadInt16();
                    break;
                case 10:
                    __Deleted__ = reader.ReadBoolean();
                    break;
                case 11:
                    __Right__ = formatterResolver.GetFormatterWithVerify<global::System.Guid?>().Deserialize(ref reader, options);
                    break;
                case 12:
                    // The nullable int formatter turns nil into null.
                    __MinVersion__ = formatterResolver.GetFormatterWithVerify<int?>().Deserialize(ref reader, options);
                    break;
                case 13:
                    __MaxVersion__ = formatterResolver.GetFormatterWithVerify<int?>().Deserialize(ref reader, options);
                    break;
                case 14:
                    __ProductCode__ = reader.ReadInt32();
                    break;
                case 15:
                    __Description__ = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                    break;
                default:
                    reader.Skip();
                    break;
                }
            }

            // All sixteen members are assigned through setters after the loop.
            var ____result = new global::TalraLio.Api.Sync.Contracts.Sync.ProductColumnResponse();
            ____result.FolderType = __FolderType__;
            ____result.Guid = __Guid__;
            ____result.Id = __Id__;
            ____result.SourceId = __SourceId__;
            ____result.DefaultColumn = __DefaultColumn__;
            ____result.DefaultWidth = __DefaultWidth__;
            ____result.ColumnType = __ColumnType__;
            ____result.MinWidth = __MinWidth__;
            ____result.Visible = __Visible__;
            ____result.ColumnOrder = __ColumnOrder__;
            ____result.Deleted = __Deleted__;
            ____result.Right = __Right__;
            ____result.MinVersion = __MinVersion__;
            ____result.MaxVersion = __MaxVersion__;
            ____result.ProductCode = __ProductCode__;
            ____result.Description = __Description__;
            reader.Depth--;
            return ____result;
        }
    }

    /// <summary>
    /// Writes [ErrorMessage, ErrorCode]. This is the key-1 case of IReSyncMessageFormatter, so an
    /// error carried inside a ReSyncResponse becomes [[1, ["message", 42]]] on the wire.
    /// </summary>
    internal sealed class ReSyncErrorFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::TalraLio.Api.Sync.Contracts.Sync.ReSyncError>
    {

        public void Serialize(ref MessagePackWriter writer, global::TalraLio.Api.Sync.Contracts.Sync.ReSyncError value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            IFormatterResolver formatterResolver = options.Resolver;
            writer.WriteArrayHeader(2);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ErrorMessage, options);
            // ErrorCode is a plain int at index 1.
            writer.Write(value.ErrorCode);
        }

        public global::TalraLio.Api.Sync.Contracts.Sync.ReSyncError Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            IFormatterResolver formatterResolver = options.Resolver;
            // An array holding only the message leaves ErrorCode 0.
            var length = reader.ReadArrayHeader();
            var __ErrorMessage__ = default(string);
            var __ErrorCode__ = default(int);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                case 0:
                    __ErrorMessage__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                    break;
                case 1:
                    __ErrorCode__ = reader.ReadInt32();
                    break;
                default:
                    reader.Skip();
                    break;
                }
            }

            // Built through setters after the loop.
            var ____result = new global::TalraLio.Api.Sync.Contracts.Sync.ReSyncError();
            ____result.ErrorMessage = __ErrorMessage__;
            ____result.ErrorCode = __ErrorCode__;
            reader.Depth--;
            return ____result;
        }
    }

    /// <summary>
    /// Writes [Header, Data]. This is the key-0 case of IReSyncMessageFormatter. Header and Data
    /// are handled by the formatters nested in ReSyncHeader and SyncData, found through
    /// options.Resolver.
    /// </summary>
    internal sealed class ReSyncMessageFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::TalraLio.Api.Sync.Contracts.Sync.ReSyncMessage>
    {

        public void Serialize(ref MessagePackWriter writer, global::TalraLio.Api.Sync.Contracts.Sync.ReSyncMessage value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            IFormatterResolver formatterResolver = options.Resolver;
            writer.WriteArrayHeader(2);
            // Looked up through options.Resolver, so the options must use a resolver that includes
            // this one or another resolver that knows ReSyncHeader.
            formatterResolver.GetFormatterWithVerify<global::TalraLio.Api.Sync.Contracts.Sync.ReSyncHeader>().Serialize(ref writer, value.Header, options);
            formatterResolver.GetFormatterWithVerify<global::TalraLio.Api.Sync.Contracts.Sync.SyncData>().Serialize(ref writer, value.Data, options);
        }

        public global::TalraLio.Api.Sync.Contracts.Sync.ReSyncMessage Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // DepthStep counts this object as one level, so the nested header and data count one
            // level deeper.
            options.Security.DepthStep(ref reader);
            IFormatterResolver formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            // If either element is missing, the member stays null.
            var __Header__ = default(global::TalraLio.Api.Sync.Contracts.Sync.ReSyncHeader);
            var __Data__ = default(global::TalraLio.Api.Sync.Contracts.Sync.SyncData);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                case 0:
                    __Header__ = formatterResolver.GetFormatterWithVerify<global::TalraLio.Api.Sync.Contracts.Sync.ReSyncHeader>().Deserialize(ref reader, options);
                    break;
                case 1:
                    __Data__ = formatterResolver.GetFormatterWithVerify<global::TalraLio.Api.Sync.Contracts.Sync.SyncData>().Deserialize(ref reader, options);
                    break;
                default:
                    reader.Skip();
                    break;
                }
            }

            // Built through setters after the loop.
            var ____result = new global::TalraLio.Api.Sync.Contracts.Sync.ReSyncMessage();
            ____result.Header = __Header__;
            ____result.Data = __Data__;
            reader.Depth--;
            return ____result;
        }
    }

    /// <summary>
    /// Writes a one-element array that wraps the IReSyncMessage union. For example, a normal
    /// message becomes [[0, [header, data]]] and an error becomes [[1, [text, code]]].
    /// </summary>
    internal sealed class ReSyncResponseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::TalraLio.Api.Sync.Contracts.Sync.ReSyncResponse>
    {

        public void Serialize(ref MessagePackWriter writer, global::TalraLio.Api.Sync.Contracts.Sync.ReSyncResponse value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            IFormatterResolver formatterResolver = options.Resolver;
            writer.WriteArrayHeader(1);
            // Message is typed as the interface, so this resolves to IReSyncMessageFormatter. That
            // formatter writes the key that tells the reader which class to build.
            formatterResolver.GetFormatterWithVerify<global::TalraLio.Api.Sync.Contracts.Sync.IReSyncMessage>().Serialize(ref writer, value.Message, options);
        }

        public global::TalraLio.Api.Sync.Contracts.Sync.ReSyncResponse Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            IFormatterResolver formatterResolver = options.Resolver;
            // An empty array leaves Message null.
            var length = reader.ReadArrayHeader();
            var __Message__ = default(global::TalraLio.Api.Sync.Contracts.Sync.IReSyncMessage);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                case 0:
                    // The union formatter returns null for a nil value or for an unknown key, and
                    // Message then stays null.
                    __Message__ = formatterResolver.GetFormatterWithVerify<global::TalraLio.Api.Sync.Contracts.Sync.IReSyncMessage>().Deserialize(ref reader, options);
                    break;
                default:
                    reader.Skip();
                    break;
                }
            }

            // Built through a setter after the loop.
            var ____result = new global::TalraLio.Api.Sync.Contracts.Sync.ReSyncResponse();
            ____result.Message = __Message__;
            reader.Depth--;
            return ____result;
        }
    }

    /// <summary>
    /// Writes a one-element array [ConnectionId].
    /// </summary>
    internal sealed class SessionResponseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::TalraLio.Api.Sync.Contracts.Sync.SessionResponse>
    {

        public void Serialize(ref MessagePackWriter writer, global::TalraLio.Api.Sync.Contracts.Sync.SessionResponse value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            IFormatterResolver formatterResolver = options.Resolver;
            writer.WriteArrayHeader(1);
            // A null ConnectionId is written as nil.
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ConnectionId, options);
        }

        public global::TalraLio.Api.Sync.Contracts.Sync.SessionResponse Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            IFormatterResolver formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            var __ConnectionId__ = default(string);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                case 0:
                    // Reads either nil, giving null, or the connection string.
                    __ConnectionId__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                    break;
                default:
                    reader.Skip();
                    break;
                }
            }

            // Built through a setter after the loop.
            var ____result = new global::TalraLio.Api.Sync.Contracts.Sync.SessionResponse();
            ____result.ConnectionId = __ConnectionId__;
            reader.Depth--;
            return ____result;
        }
    }

    /// <summary>
    /// Writes [Id, Header, Data], where Id is an unsigned 64-bit value and Header and Data are
    /// nested objects.
    /// </summary>
    internal sealed class SyncMessageFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::TalraLio.Api.Sync.Contracts.Sync.SyncMessage>
    {

        public void Serialize(ref MessagePackWriter writer, global::TalraLio.Api.Sync.Contracts.Sync.SyncMessage value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            IFormatterResolver formatterResolver = options.Resolver;
            writer.WriteArrayHeader(3);
            // writer.Write(ulong) and ReadUInt64 keep the full unsigned range, so an Id of
            // 18446744073709551615 reads back unchanged.
            writer.Write(value.Id);
            // SyncHeader and SyncData are handled by formatters nested in those types and resolved
            // through options.Resolver.
            formatterResolver.GetFormatterWithVerify<global::TalraLio.Api.Sync.Contracts.Sync.SyncHeader>().Serialize(ref writer, value.Header, options);
            formatterResolver.GetFormatterWithVerify<global::TalraLio.Api.Sync.Contracts.Sync.SyncData>().Serialize(ref writer, value.Data, options);
        }

        public global::TalraLio.Api.Sync.Contracts.Sync.SyncMessage Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            IFormatterResolver formatterResolver = options.Resolver;
            // An array holding only the Id leaves Header and Data null.
            var length = reader.ReadArrayHeader();
            var __Id__ = default(ulong);
            var __Header__ = default(global::TalraLio.Api.Sync.Contracts.Sync.SyncHeader);
            var __Data__ = default(global::TalraLio.Api.Sync.Contracts.Sync.SyncData);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                case 0:
                    // Index 0 is read as a ulong to match the value Serialize writes.
                    __Id__ = reader.ReadUInt64();
                    break;
                case 1:
                    __Header__ = formatterResolver.GetFormatterWithVerify<global::TalraLio.Api.Sync.Contracts.Sync.SyncHeader>().Deserialize(ref reader, options);
                    break;
                case 2:
                    __Data__ = formatterResolver.GetFormatterWithVerify<global::TalraLio.Api.Sync.Contracts.Sync.SyncData>().Deserialize(ref reader, options);
                    break;
                default:
                    reader.Skip();
                    break;
                }
            }

            // Built through setters after the loop.
            var ____result = new global::TalraLio.Api.Sync.Contracts.Sync.SyncMessage();
            ____result.Id = __Id__;
            ____result.Header = __Header__;
            ____result.Data = __Data__;
            reader.Depth--;
            return ____result;
        }
    }

    /// <summary>
    /// Writes a 47-element array. This is the key-0 case of ITaskResponseFormatter, so a live task
    /// in a task list appears as [0, [47 values]].
    /// </summary>
    internal sealed class TaskResponseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::TalraLio.Api.Sync.Contracts.Sync.TaskResponse>
    {

        public void Serialize(ref MessagePackWriter writer, global::TalraLio.Api.Sync.Contracts.Sync.TaskResponse value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            IFormatterResolver formatterResolver = options.Resolver;
            // 47 must equal the number of values written below, indices 0 to 46. Adding a member
            // means appending at index 47 and raising this count.
            writer.WriteArrayHeader(47);
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.TaskGuid, options);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.Title, options);
            // CustomAttributes uses DictionaryFormatter<string, string> from helper key 0 and is
            // written as a MessagePack map. A null dictionary becomes nil.
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.Dictionary<string, string>>().Serialize(ref writer, value.CustomAttributes, options);
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.Author, options);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.AuthorName, options);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.AuthorJobTitle, options);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.AuthorDepartmentName, options);
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.StateGuid, options);
            // WorkflowGuid and WorkflowStepGuid are nullable, so a task without a workflow still
            // occupies indices 8 and 9, as nils.
            formatterResolver.GetFormatterWithVerify<global::System.Guid?>().Serialize(ref writer, value.WorkflowGuid, options);
            formatterResolver.GetFormatterWithVerify<global::System.Guid?>().Serialize(ref writer, value.WorkflowStepGuid, options);
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.PriorityGuid, options);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.LockUser, options);
            formatterResolver.GetFormatterWithVerify<global::System.Guid?>().Serialize(ref writer, value.LockUserGuid, options);
            // DateTime? values go through the resolver's nullable DateTime formatter. A null date
            // is written as nil, and a set date as the library's DateTime encoding.
            formatterResolver.GetFormatterWithVerify<global::System.DateTime?>().Serialize(ref writer, value.CompletionDate, options);
            // LengthLong and PositionLong are 32-bit ints and are written with writer.Write(int).
            writer.Write(value.LengthLong);
            writer.Write(value.PositionLong);
            formatterResolver.GetFormatterWithVerify<global::System.DateTime?>().Serialize(ref writer, value.PriorityEscalate, options);
            formatterResolver.GetFormatterWithVerify<global::System.DateTime?>().Serialize(ref writer, value.RequiredBy, options);
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.CompanyGuid, options);
            // EscalateIndicator is a byte, holding 0 to 255, and is read back with ReadByte at
            // index 19.
            writer.Write(value.EscalateIndicator);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.EscalateIndicatorIcon, options);
            writer.Write(value.Confidential);
            formatterResolver.GetFormatterWithVerify<global::System.DateTime?>().Serialize(ref writer, value.StartBy, options);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ProfilingDocumentType, options);
            writer.Write(value.AutoGeneratedTitle);
            writer.Write(value.UseForCorrections);
            formatterResolver.GetFormatterWithVerify<global::System.Guid?>().Serialize(ref writer, value.StepDescriptionGuid, options);
            writer.Write(value.TaskType);
            formatterResolver.GetFormatterWithVerify<global::System.Guid?>().Serialize(ref writer, value.SpeechRecognitionIcon, options);
            formatterResolver.GetFormatterWithVerify<global::System.Guid?>().Serialize(ref writer, value.ProfilingSourceId, options);
            formatterResolver.GetFormatterWithVerify<global::System.Guid?>().Serialize(ref writer, value.WorkflowStepTextId, options);
            writer.Write(value.TaskCopied);
            writer.Write(value.Open);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.AttachedDocIcon, options);
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.CreatedBy, options);
            writer.Write(value.HasComments);
            formatterResolver.GetFormatterWithVerify<global::System.Guid?>().Serialize(ref writer, value.GroupTaskIdentifier, options);
            // AuxFileTimestamp is a 64-bit long and is read back with ReadInt64 at index 37.
            writer.Write(value.AuxFileTimestamp);
            formatterResolver.GetFormatterWithVerify<global::System.Guid?>().Serialize(ref writer, value.SubmittedBy, options);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.SubmittedByName, options);
            // EffortEstimate is a nullable int, so nil means no estimate rather than 0.
            formatterResolver.GetFormatterWithVerify<int?>().Serialize(ref writer, value.EffortEstimate, options);
            writer.Write(value.ReferenceId);
            // ClientCreationDate is a non-nullable DateTimeOffset, and ClientSentDate at index 43
            // is nullable. Both are resolved through options.Resolver.
            formatterResolver.GetFormatterWithVerify<global::System.DateTimeOffset>().Serialize(ref writer, value.ClientCreationDate, options);
            formatterResolver.GetFormatterWithVerify<global::System.DateTimeOffset?>().Serialize(ref writer, value.ClientSentDate, options);
            formatterResolver.GetFormatterWithVerify<global::System.Guid?>().Serialize(ref writer, value.DeadlineStateTextId, options);
            formatterResolver.GetFormatterWithVerify<string>().Serialize(ref writer, value.ETag, options);
            // WorkflowSetByUser is the last member, at index 46.
            writer.Write(value.WorkflowSetByUser);
        }

        public global::TalraLio.Api.Sync.Contracts.Sync.TaskResponse Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // Raises the depth once for the task object. The nested dictionary and date values
            // count below it.
            options.Security.DepthStep(ref reader);
            IFormatterResolver formatterResolver = options.Resolver;
            // A 40-element array from an older writer leaves indices 40 to 46 at their defaults.
            // That means EffortEstimate null, ReferenceId 0, ClientCreationDate
            // default(DateTimeOffset), ClientSentDate null, DeadlineStateTextId null, ETag null
            // and WorkflowSetByUser false.
            var length = reader.ReadArrayHeader();
            var __TaskGuid__ = default(global::System.Guid);
            var __Title__ = default(string);
            var __CustomAttributes__ = default(global::System.Collections.Generic.Dictionary<string, string>);
            var __Author__ = default(global::System.Guid);
            var __AuthorName__ = default(string);
            var __AuthorJobTitle__ = default(string);
            var __AuthorDepartmentName__ = default(string);
            var __StateGuid__ = default(global::System.Guid);
            var __WorkflowGuid__ = default(global::System.Guid?);
            var __WorkflowStepGuid__ = default(global::System.Guid?);
            var __PriorityGuid__ = default(global::System.Guid);
            var __LockUser__ = default(string);
            var __LockUserGuid__ = default(global::System.Guid?);
            var __CompletionDate__ = default(global::System.DateTime?);
            var __LengthLong__ = default(int);
            var __PositionLong__ = default(int);
            var __PriorityEscalate__ = default(global::System.DateTime?);
            var __RequiredBy__ = default(global::System.DateTime?);
            var __CompanyGuid__ = default(global::System.Guid);
            var __EscalateIndicator__ = default(byte);
            var __EscalateIndicatorIcon__ = default(string);
            var __Confidential__ = default(bool);
            var __StartBy__ = default(global::System.DateTime?);
            var __ProfilingDocumentType__ = default(string);
            var __AutoGeneratedTitle__ = default(bool);
            var __UseForCorrections__ = default(bool);
            var __StepDescriptionGuid__ = default(global::System.Guid?);
            var __TaskType__ = default(int);
            var __SpeechRecognitionIcon__ = default(global::System.Guid?);
            var __ProfilingSourceId__ = default(global::System.Guid?);
            var __WorkflowStepTextId__ = default(global::System.Guid?);
            var __TaskCopied__ = default(bool);
            var __Open__ = default(bool);
            var __AttachedDocIcon__ = default(string);
            var __CreatedBy__ = default(global::System.Guid);
            var __HasComments__ = default(int);
            var __GroupTaskIdentifier__ = default(global::System.Guid?);
            var __AuxFileTimestamp__ = default(long);
            var __SubmittedBy__ = default(global::System.Guid?);
            var __SubmittedByName__ = default(string);
            var __EffortEstimate__ = default(int?);
            var __ReferenceId__ = default(int);
            var __ClientCreationDate__ = default(global::System.DateTimeOffset);
            var __ClientSentDate__ = default(global::System.DateTimeOffset?);
            var __DeadlineStateTextId__ = default(global::System.Guid?);
            var __ETag__ = default(string);
            var __WorkflowSetByUser__ = default(bool);

            // One pass over the elements. Each index maps to exactly one member, in the same order
            // Serialize writes them.
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                case 0:
                    __TaskGuid__ = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                    break;
                case 1:
                    __Title__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                    break;
                case 2:
                    // Reads a map into a new Dictionary<string, string>, or null for nil.
                    __CustomAttributes__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.Dictionary<string, string>>().Deserialize(ref reader, options);
                    break;
                case 3:
                    __Author__ = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                    break;
                case 4:
                    __AuthorName__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                    break;
                case 5:
                    __AuthorJobTitle__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                    break;
                case 6:
                    __AuthorDepartmentName__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                    break;
                case 7:
                    __StateGuid__ = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                    break;
                case 8:
                    __WorkflowGuid__ = formatterResolver.GetFormatterWithVerify<global::System.Guid?>().Deserialize(ref reader, options);
                    break;
                case 9:
                    __WorkflowStepGuid__ = formatterResolver.GetFormatterWithVerify<global::System.Guid?>().Deserialize(ref reader, options);
                    break;
                case 10:
                    __PriorityGuid__ = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                    break;
                case 11:
                    __LockUser__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                    break;
                case 12:
                    __LockUserGuid__ = formatterResolver.GetFormatterWithVerify<global::System.Guid?>().Deserialize(ref reader, options);
                    break;
                case 13:
                    __CompletionDate__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime?>().Deserialize(ref reader, options);
                    break;
                case 14:
                    __LengthLong__ = reader.ReadInt32();
                    break;
                case 15:
                    __PositionLong__ = reader.ReadInt32();
                    break;
                case 16:
                    __PriorityEscalate__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime?>().Deserialize(ref reader, options);
                    break;
                case 17:
                    __RequiredBy__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime?>().Deserialize(ref reader, options);
                    break;
                case 18:
                    __CompanyGuid__ = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                    break;
                case 19:
                    // ReadByte matches the byte local used for EscalateIndicator.
                    __EscalateIndicator__ = reader.ReadByte();
                    break;
                case 20:
                    __EscalateIndicatorIcon__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                    break;
                case 21:
                    __Confidential__ = reader.ReadBoolean();
                    break;
                case 22:
                    __StartBy__ = formatterResolver.GetFormatterWithVerify<global::System.DateTime?>().Deserialize(ref reader, options);
                    break;
                case 23:
                    __ProfilingDocumentType__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                    break;
                case 24:
                    __AutoGeneratedTitle__ = reader.ReadBoolean();
                    break;
                case 25:
                    __UseForCorrections__ = reader.ReadBoolean();
                    break;
                case 26:
                    __StepDescriptionGuid__ = formatterResolver.GetFormatterWithVerify<global::System.Guid?>().Deserialize(ref reader, options);
                    break;
                case 27:
                    __TaskType__ = reader.ReadInt32();
                    break;
                case 28:
                    __SpeechRecognitionIcon__ = formatterResolver.GetFormatterWithVerify<global::System.Guid?>().Deserialize(ref reader, options);
                    break;
                case 29:
                    __ProfilingSourceId__ = formatterResolver.GetFormatterWithVerify<global::System.Guid?>().Deserialize(ref reader, options);
                    break;
                case 30:
                    __WorkflowStepTextId__ = formatterResolver.GetFormatterWithVerify<global::System.Guid?>().Deserialize(ref reader, options);
                    break;
                case 31:
                    __TaskCopied__ = reader.ReadBoolean();
                    break;
                case 32:
                    __Open__ = reader.ReadBoolean();
                    break;
                case 33:
                    __AttachedDocIcon__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                    break;
                case 34:
                    __CreatedBy__ = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                    break;
                case 35:
                    // HasComments is read as an int at index 35, matching writer.Write(int) on the
                    // writing side.
                    __HasComments__ = reader.ReadInt32();
                    break;
                case 36:
                    __GroupTaskIdentifier__ = formatterResolver.GetFormatterWithVerify<global::System.Guid?>().Deserialize(ref reader, options);
                    break;
                case 37:
                    __AuxFileTimestamp__ = reader.ReadInt64();
                    break;
                case 38:
                    __SubmittedBy__ = formatterResolver.GetFormatterWithVerify<global::System.Guid?>().Deserialize(ref reader, options);
                    break;
                case 39:
                    __SubmittedByName__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                    break;
                case 40:
                    __EffortEstimate__ = formatterResolver.GetFormatterWithVerify<int?>().Deserialize(ref reader, options);
                    break;
                case 41:
                    __ReferenceId__ = reader.ReadInt32();
                    break;
                case 42:
                    __ClientCreationDate__ = formatterResolver.GetFormatterWithVerify<global::System.DateTimeOffset>().Deserialize(ref reader, options);
                    break;
                case 43:
                    __ClientSentDate__ = formatterResolver.GetFormatterWithVerify<global::System.DateTimeOffset?>().Deserialize(ref reader, options);
                    break;
                case 44:
                    __DeadlineStateTextId__ = formatterResolver.GetFormatterWithVerify<global::System.Guid?>().Deserialize(ref reader, options);
                    break;
                case 45:
                    __ETag__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(ref reader, options);
                    break;
                case 46:
                    __WorkflowSetByUser__ = reader.ReadBoolean();
                    break;
                default:
                    // Elements beyond index 46 are skipped, so newer writers with extra members
                    // can still be read.
                    reader.Skip();
                    break;
                }
            }

            // All 47 members are assigned through setters after the loop.
            var ____result = new global::TalraLio.Api.Sync.Contracts.Sync.TaskResponse();
            ____result.TaskGuid = __TaskGuid__;
            ____result.Title = __Title__;
            ____result.CustomAttributes = __CustomAttributes__;
            ____result.Author = __Author__;
            ____result.AuthorName = __AuthorName__;
            ____result.AuthorJobTitle = __AuthorJobTitle__;
            ____result.AuthorDepartmentName = __AuthorDepartmentName__;
            ____result.StateGuid = __StateGuid__;
            ____result.WorkflowGuid = __WorkflowGuid__;
            ____result.WorkflowStepGuid = __WorkflowStepGuid__;
            ____result.PriorityGuid = __PriorityGuid__;
            ____result.LockUser = __LockUser__;
            ____result.LockUserGuid = __LockUserGuid__;
            ____result.CompletionDate = __CompletionDate__;
            ____result.LengthLong = __LengthLong__;
            ____result.PositionLong = __PositionLong__;
            ____result.PriorityEscalate = __PriorityEscalate__;
            ____result.RequiredBy = __RequiredBy__;
            ____result.CompanyGuid = __CompanyGuid__;
            ____result.EscalateIndicator = __EscalateIndicator__;
            ____result.EscalateIndicatorIcon = __EscalateIndicatorIcon__;
            ____result.Confidential = __Confidential__;
            ____result.StartBy = __StartBy__;
            ____result.ProfilingDocumentType = __ProfilingDocumentType__;
            ____result.AutoGeneratedTitle = __AutoGeneratedTitle__;
            ____result.UseForCorrections = __UseForCorrections__;
            ____result.StepDescriptionGuid = __StepDescriptionGuid__;
            ____result.TaskType = __TaskType__;
            ____result.SpeechRecognitionIcon = __SpeechRecognitionIcon__;
            ____result.ProfilingSourceId = __ProfilingSourceId__;
            ____result.WorkflowStepTextId = __WorkflowStepTextId__;
            ____result.TaskCopied = __TaskCopied__;
            ____result.Open = __Open__;
            ____result.AttachedDocIcon = __AttachedDocIcon__;
            ____result.CreatedBy = __CreatedBy__;
            ____result.HasComments = __HasComments__;
            ____result.GroupTaskIdentifier = __GroupTaskIdentifier__;
            ____result.AuxFileTimestamp = __AuxFileTimestamp__;
            ____result.SubmittedBy = __SubmittedBy__;
            ____result.SubmittedByName = __SubmittedByName__;
            ____result.EffortEstimate = __EffortEstimate__;
            ____result.ReferenceId = __ReferenceId__;
            ____result.ClientCreationDate = __ClientCreationDate__;
            ____result.ClientSentDate = __ClientSentDate__;
            ____result.DeadlineStateTextId = __DeadlineStateTextId__;
            ____result.ETag = __ETag__;
            ____result.WorkflowSetByUser = __WorkflowSetByUser__;
            reader.Depth--;
            return ____result;
        }
    }

    /// <summary>
    /// Writes [UserId, RightId, Deleted]. This is the element type of
    /// List&lt;UserRightsResponse&gt; at helper key 6.
    /// </summary>
    internal sealed class UserRightsResponseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::TalraLio.Api.Sync.Contracts.Sync.UserRightsResponse>
    {

        public void Serialize(ref MessagePackWriter writer, global::TalraLio.Api.Sync.Contracts.Sync.UserRightsResponse value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            IFormatterResolver formatterResolver = options.Resolver;
            // Three values follow, matching cases 0 to 2 in Deserialize.
            writer.WriteArrayHeader(3);
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.UserId, options);
            formatterResolver.GetFormatterWithVerify<global::System.Guid>().Serialize(ref writer, value.RightId, options);
            writer.Write(value.Deleted);
        }

        public global::TalraLio.Api.Sync.Contracts.Sync.UserRightsResponse Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            IFormatterResolver formatterResolver = options.Resolver;
            // An array holding only the two Guids leaves Deleted false.
            var length = reader.ReadArrayHeader();
            var __UserId__ = default(global::System.Guid);
            var __RightId__ = default(global::System.Guid);
            var __Deleted__ = default(bool);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                case 0:
                    __UserId__ = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                    break;
                case 1:
                    __RightId__ = formatterResolver.GetFormatterWithVerify<global::System.Guid>().Deserialize(ref reader, options);
                    break;
                case 2:
                    __Deleted__ = reader.ReadBoolean();
                    break;
                default:
                    reader.Skip();
                    break;
                }
            }

            // Built through setters after the loop.
            var ____result = new global::TalraLio.Api.Sync.Contracts.Sync.UserRightsResponse();
            ____result.UserId = __UserId__;
            ____result.RightId = __RightId__;
            ____result.Deleted = __Deleted__;
            reader.Depth--;
            return ____result;
        }
    }

    /// <summary>
    /// Reads and writes IReSyncMessage as a tagged union. A value is written as [key, body], where
    /// key 0 means ReSyncMessage and key 1 means ReSyncError, and the body is that class's own
    /// array.
    /// </summary>
    internal sealed class IReSyncMessageFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::TalraLio.Api.Sync.Contracts.Sync.IReSyncMessage>
    {
        /// <summary>
        /// Maps a concrete runtime type to a pair. The Key is the number written on the wire, and
        /// the Value is the switch case in Serialize. Types are matched by exact TypeHandle.
        /// </summary>
        readonly global::System.Collections.Generic.Dictionary<RuntimeTypeHandle, global::System.Collections.Generic.KeyValuePair<int, int>> typeToKeyAndJumpMap;
        /// <summary>
        /// Maps a wire key back to a switch case in Deserialize. Here both maps pair each number
        /// with itself, but keeping them separate lets wire keys differ from case numbers.
        /// </summary>
        readonly global::System.Collections.Generic.Dictionary<int, int> keyToJumpMap;

        public IReSyncMessageFormatter()
        {
            // The capacity of 2 matches the two union members.
            this.typeToKeyAndJumpMap = new global::System.Collections.Generic.Dictionary<RuntimeTypeHandle, global::System.Collections.Generic.KeyValuePair<int, int>>(2, global::MessagePack.Internal.RuntimeTypeHandleEqualityComparer.Default)
            {
                { typeof(global::TalraLio.Api.Sync.Contracts.Sync.ReSyncMessage).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(0, 0) },
                { typeof(global::TalraLio.Api.Sync.Contracts.Sync.ReSyncError).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(1, 1) },
            };
            this.keyToJumpMap = new global::System.Collections.Generic.Dictionary<int, int>(2)
            {
                { 0, 0 },
                { 1, 1 },
            };
        }

        public void Serialize(ref MessagePackWriter writer, global::TalraLio.Api.Sync.Contracts.Sync.IReSyncMessage value, MessagePackSerializerOptions options)
        {
            global::System.Collections.Generic.KeyValuePair<int, int> keyValuePair;
            // Matching is on the exact runtime type, so a null value, or any class not in the map
            // such as a subclass of ReSyncMessage, is written as a single nil.
            if (value != null && this.typeToKeyAndJumpMap.TryGetValue(value.GetType().TypeHandle, out keyValuePair))
            {
                // For example, a ReSyncError with message "x" and code 3 becomes [1, ["x", 3]].
                writer.WriteArrayHeader(2);
                // The key is written as an int so that Deserialize can read it back with
                // ReadInt32.
                writer.WriteInt32(keyValuePair.Key);
                switch (keyValuePair.Value)
                {
                    case 0:
                        // The body formatter comes from options.Resolver, which must be able to
                        // resolve ReSyncMessage.
                        options.Resolver.GetFormatterWithVerify<global::TalraLio.Api.Sync.Contracts.Sync.ReSyncMessage>().Serialize(ref writer, ((global::TalraLio.Api.Sync.Contracts.Sync.ReSyncMessage)value), options);
                        break;
                    case 1:
                        options.Resolver.GetFormatterWithVerify<global::TalraLio.Api.Sync.Contracts.Sync.ReSyncError>().Serialize(ref writer, ((global::TalraLio.Api.Sync.Contracts.Sync.ReSyncError)value), options);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // A nil here reads back as null through TryReadNil in Deserialize.
                writer.WriteNil();
            }
        }

        public global::TalraLio.Api.Sync.Contracts.Sync.IReSyncMessage Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // Any non-nil union value must be exactly [key, body]. Other lengths throw before the
            // depth is raised.
            if (reader.ReadArrayHeader() != 2)
            {
                throw new InvalidOperationException("Invalid Union data was detected. Type:global::TalraLio.Api.Sync.Contracts.Sync.IReSyncMessage");
            }

            // Depth is raised only after the header check, so the throw above needs no matching
            // decrement.
            options.Security.DepthStep(ref reader);
            var key = reader.ReadInt32();
            // TryGetValue overwrites key. On success key becomes the jump index, and on failure it
            // would be 0. Forcing it to -1 sends unknown keys to the default branch instead of the
            // ReSyncMessage case.
            if (!this.keyToJumpMap.TryGetValue(key, out key))
            {
                key = -1;
            }

            // Stays null unless one of the two known cases assigns it.
            global::TalraLio.Api.Sync.Contracts.Sync.IReSyncMessage result = null;
            switch (key)
            {
                case 0:
                    result = options.Resolver.GetFormatterWithVerify<global::TalraLio.Api.Sync.Contracts.Sync.ReSyncMessage>().Deserialize(ref reader, options);
                    break;
                case 1:
                    result = options.Resolver.GetFormatterWithVerify<global::TalraLio.Api.Sync.Contracts.Sync.ReSyncError>().Deserialize(ref reader, options);
                    break;
                default:
                    // For an unknown key the body is skipped whole and null is returned, so a
                    // union member added by a newer writer reads as null instead of failing.
                    reader.Skip();
                    break;
            }

            // Balances the DepthStep above on every path that gets past the header check.
            reader.Depth--;
            return result;
        }
    }

    /// <summary>
    /// Reads and writes ITaskResponse as a tagged union. Key 0 is TaskResponse with its 47-element
    /// body, and key 1 is DeletedTaskResponse with [TaskGuid]. Each element of
    /// List&lt;ITaskResponse&gt; at helper key 7 goes through here, so a list with one live and one
    /// deleted task is [[0, [47 values]], [1, [guid]]].
    /// </summary>
    internal sealed class ITaskResponseFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::TalraLio.Api.Sync.Contracts.Sync.ITaskResponse>
    {
        /// <summary>
        /// Maps the exact runtime type to its wire key and its case in Serialize.
        /// </summary>
        readonly global::System.Collections.Generic.Dictionary<RuntimeTypeHandle, global::System.Collections.Generic.KeyValuePair<int, int>> typeToKeyAndJumpMap;
        /// <summary>
        /// Maps the wire key back to the case in Deserialize. Here both numbers are the same.
        /// </summary>
        readonly global::System.Collections.Generic.Dictionary<int, int> keyToJumpMap;

        public ITaskResponseFormatter()
        {
            this.typeToKeyAndJumpMap = new global::System.Collections.Generic.Dictionary<RuntimeTypeHandle, global::System.Collections.Generic.KeyValuePair<int, int>>(2, global::MessagePack.Internal.RuntimeTypeHandleEqualityComparer.Default)
            {
                { typeof(global::TalraLio.Api.Sync.Contracts.Sync.TaskResponse).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(0, 0) },
                { typeof(global::TalraLio.Api.Sync.Contracts.Sync.DeletedTaskResponse).TypeHandle, new global::System.Collections.Generic.KeyValuePair<int, int>(1, 1) },
            };
            this.keyToJumpMap = new global::System.Collections.Generic.Dictionary<int, int>(2)
            {
                { 0, 0 },
                { 1, 1 },
            };
        }

        public void Serialize(ref MessagePackWriter writer, global::TalraLio.Api.Sync.Contracts.Sync.ITaskResponse value, MessagePackSerializerOptions options)
        {
            global::System.Collections.Generic.KeyValuePair<int, int> keyValuePair;
            // Exact type match, so a null value or a class outside the map is written as nil. In a
            // task list that element then reads back as null.
            if (value != null && this.typeToKeyAndJumpMap.TryGetValue(value.GetType().TypeHandle, out keyValuePair))
            {
                writer.WriteArrayHeader(2);
                // The wire key goes first, so the reader can choose the body formatter before
                // reading the body.
                writer.WriteInt32(keyValuePair.Key);
                switch (keyValuePair.Value)
                {
                    case 0:
                        // The 47-element body is written by TaskResponseFormatter, resolved
                        // through options.Resolver.
                        options.Resolver.GetFormatterWithVerify<global::TalraLio.Api.Sync.Contracts.Sync.TaskResponse>().Serialize(ref writer, ((global::TalraLio.Api.Sync.Contracts.Sync.TaskResponse)value), options);
                        break;
                    case 1:
                        options.Resolver.GetFormatterWithVerify<global::TalraLio.Api.Sync.Contracts.Sync.DeletedTaskResponse>().Serialize(ref writer, ((global::TalraLio.Api.Sync.Contracts.Sync.DeletedTaskResponse)value), options);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                writer.WriteNil();
            }
        }

        public global::TalraLio.Api.Sync.Contracts.Sync.ITaskResponse Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // A union array with any length other than 2 throws, even if the key itself would be
            // valid.
            if (reader.ReadArrayHeader() != 2)
            {
                throw new InvalidOperationException("Invalid Union data was detected. Type:global::TalraLio.Api.Sync.Contracts.Sync.ITaskResponse");
            }

            // Raised after the length check, so the exception path leaves depth unchanged.
            options.Security.DepthStep(ref reader);
            var key = reader.ReadInt32();
            // On a failed lookup key would become 0 and select TaskResponse. The -1 below routes
            // unknown keys to Skip instead.
            if (!this.keyToJumpMap.TryGetValue(key, out key))
            {
                key = -1;
            }

            global::TalraLio.Api.Sync.Contracts.Sync.ITaskResponse result = null;
            switch (key)
            {
                case 0:
                    // Reads the 47-element TaskResponse body that follows key 0.
                    result = options.Resolver.GetFormatterWithVerify<global::TalraLio.Api.Sync.Contracts.Sync.TaskResponse>().Deserialize(ref reader, options);
                    break;
                case 1:
                    // Reads the [TaskGuid] body that follows key 1.
                    result = options.Resolver.GetFormatterWithVerify<global::TalraLio.Api.Sync.Contracts.Sync.DeletedTaskResponse>().Deserialize(ref reader, options);
                    break;
                default:
                    // An unknown key, for example 2 from a newer writer, skips the body and yields
                    // a null list element.
                    reader.Skip();
                    break;
            }

            // Balances the DepthStep above before returning the value or null.
            reader.Depth--;
            return result;
        }
    }
}
