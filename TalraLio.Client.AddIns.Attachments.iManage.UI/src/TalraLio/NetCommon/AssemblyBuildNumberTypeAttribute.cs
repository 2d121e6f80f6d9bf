using System;

namespace TalraLio.NetCommon
{
    /// <summary>
    /// The AssemblyBuildNumberTypeAttribute class is applied to the AssemblyInfo.cs to provide a 
    /// BuildNumber AssemblyAttribute
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    internal sealed class AssemblyBuildNumberTypeAttribute : Attribute
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the AssemblyBuildNumberTypeAttribute class.
        /// </summary>
        /// <param name="buildNumber">Build number</param>
        public AssemblyBuildNumberTypeAttribute(string buildNumber)
        {
            // The value is stored as given; null or empty is accepted and no format is checked.
            BuildNumber = buildNumber;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Build number
        /// </summary>
        public string BuildNumber { get; set; }

        #endregion Properties
    }
}
