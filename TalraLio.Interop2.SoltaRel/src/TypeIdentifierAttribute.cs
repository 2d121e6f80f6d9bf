using System;

namespace TalraLio.Interop2.SoltaRel
{
    /// <summary>
    /// Olympus.Interop.cs and SoltaRelConstants.cs came from 002, where they were the copies of this type
    /// library's types embedded in that assembly (marked System.Runtime.InteropServices.TypeIdentifier).
    /// Built here they are the library's own types, for 002 and the SoltaRel stand-in to share: inside this
    /// namespace their [TypeIdentifier] resolves to this marker, so the compiler does not take them for
    /// embedded copies, which other assemblies could not use.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Delegate, Inherited = false)]
    internal sealed class TypeIdentifierAttribute : Attribute
    {
        public TypeIdentifierAttribute()
        {
        }

        public TypeIdentifierAttribute(string scope, string identifier)
        {
            Scope = scope;
            Identifier = identifier;
        }

        public string Scope { get; }

        public string Identifier { get; }
    }
}
