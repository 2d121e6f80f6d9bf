/*
 * Reads an object back from a file written with BinaryFormatter and casts it to the requested
 * ImanageSerializable subtype. A nested binder runs for each type name in the stream. It resolves
 * types from this assembly, and from the core library only primitive, enum, string, DateTime and
 * decimal types and arrays of them. Any other name throws SerializationException, which ends the
 * read.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace TalraLio.Client.AddIns.Attachments.iManage.Common.Utility
{
    public sealed class Deserializer
    {
        public TEntity Deserialize<TEntity>(string outputLocation)
            where TEntity : ImanageSerializable
        {
            var formatter = new BinaryFormatter();
            formatter.Binder = new KnownTypesBinder();
            // FileShare.Read lets other readers open the file at the same time but blocks writers.
            using (var reader = new FileStream(outputLocation,
                                               FileMode.Open,
                                               FileAccess.Read,
                                               FileShare.Read))
            {
                // The cast throws InvalidCastException if the root object in the file is not a
                // TEntity.
                return (TEntity) formatter.Deserialize(reader);
            }
        }

        /// <summary>
        /// Only lets this assembly's types and simple core types be read back.
        /// </summary>
        private sealed class KnownTypesBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                var ownAssembly = typeof(ImanageFileInfo).Assembly;
                var coreAssembly = typeof(string).Assembly;
                // Only the simple name is compared, so the version, culture and key token recorded
                // in the stream are ignored.
                var simpleName = new AssemblyName(assemblyName).Name;

                Type type = null;
                if (string.Equals(simpleName, ownAssembly.GetName().Name, StringComparison.Ordinal))
                {
                    type = ownAssembly.GetType(typeName);
                }
                else if (string.Equals(simpleName, coreAssembly.GetName().Name, StringComparison.Ordinal))
                {
                    type = coreAssembly.GetType(typeName);
                    // For arrays the element type is checked; for example, System.Int32[] passes
                    // because int is primitive.
                    var elementType = type != null && type.IsArray ? type.GetElementType() : type;
                    if (elementType == null ||
                        !(elementType.IsPrimitive ||
                          elementType.IsEnum ||
                          elementType == typeof(string) ||
                          elementType == typeof(DateTime) ||
                          elementType == typeof(decimal)))
                    {
                        type = null;
                    }
                }

                if (type == null)
                {
                    throw new SerializationException("Type " + typeName + " is not allowed.");
                }

                return type;
            }
        }
    }
}
