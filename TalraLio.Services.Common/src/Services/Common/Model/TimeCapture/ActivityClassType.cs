namespace TalraLio.Services.Common.Model.TimeCapture
{
    /// <summary>
    /// Enumeration of valid activity class types.
    /// </summary>
    public enum ActivityClassType
    {
        /// <summary>
        /// User defined activity class, (one not coming from an external database).
        /// </summary>
        UserDefined = 0,

        /// <summary>
        /// A standard TalraLio defined activity class.
        /// </summary>
        TalraLio = 1
    }
}
