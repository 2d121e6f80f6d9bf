namespace TalraLio.Core
{
    /// <summary>
    /// Defines modes of operation of the session worker
    /// </summary>
    public enum SessionWorkerMode
    {
        /// <summary>
        /// Non real time recognition i.e. allow additional processing time
        /// </summary>
        NonRealTime = 0,

        /// <summary>
        /// Real time recognition i.e. all processing should be done on the fly
        /// </summary>
        RealTime = 1,
    }
}
