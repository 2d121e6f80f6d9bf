/*
 * Assembly-level attribute that carries a build number string, set through its constructor.
 */
namespace TalraLio.NetCommon
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Adds the build number to the assembly during the build pipeline.
    /// </summary>
    /// <seealso cref="Attribute" />
    [AttributeUsage(AttributeTargets.Assembly)]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules:ElementsMustBeDocumented", "SA1600:ElementsMustBeDocumented", Justification = "Added for TAR for DocuceSign3")]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules:PropertyDocumentationMustHaveValue", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "Breaks the alphabetical ordering.")]
    internal sealed class AssemblyBuildNumberTypeAttribute : Attribute
    {
        /// <summary>
        /// The value can also be set after construction through this public setter.
        /// </summary>
        public string BuildNumber { get; set; }

        /// <summary>
        /// AttributeUsage limits this attribute to assemblies, and since AllowMultiple is not set,
        /// an assembly can carry only one.
        /// </summary>
        public AssemblyBuildNumberTypeAttribute(string buildNumber)
        {
            // Stores the argument unchanged, with no check, so null or empty text is kept as
            // given.
            this.BuildNumber = buildNumber;
        }
    }
}
