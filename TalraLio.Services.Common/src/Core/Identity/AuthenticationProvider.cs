/*
 * Describes one authentication provider for data contract serialisation: an integer Id, names and
 * two flags.
 */
using System.Runtime.Serialization;

namespace TalraLio.Core.Identity;

[DataContract]
public class AuthenticationProvider
{
    [DataMember]
    public int Id { get; set; }

    [DataMember]
    public string Name { get; set; }

    [DataMember]
    public string SchemeName { get; set; }

    [DataMember]
    public bool OnPremOnly { get; set; }

    [DataMember]
    public bool IsExternal { get; set; }
}
