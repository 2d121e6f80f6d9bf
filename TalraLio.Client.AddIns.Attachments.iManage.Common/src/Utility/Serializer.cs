/*
 * Writes an ImanageSerializable object to a file with BinaryFormatter, in the format Deserializer
 * reads back.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace TalraLio.Client.AddIns.Attachments.iManage.Common.Utility
{
    public sealed class Serializer
    {
        public void Serialize(ImanageSerializable infoToSerialize, string outputLocation)
        {
            var formatter = new BinaryFormatter();

            // FileMode.Create replaces any existing file, and FileShare.None keeps others from
            // opening it until writing ends.
            using (var writer = new FileStream(outputLocation, 
		                                       FileMode.Create, 
		                                       FileAccess.Write, 
				                               FileShare.None)) 
            {
                formatter.Serialize(writer, infoToSerialize);
            }
        }
    }
}
