using System;

namespace TalraLio.Client.Forms
{
    /// <summary>
    /// This class stores the properties for an Profiling data source
    /// </summary>
    public class ProfilingFieldOption
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfilingFieldOption" /> class.
        /// </summary>
        public ProfilingFieldOption()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the name of the selection.
        /// </summary>
        /// <value>The name of the selection.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the sort order.
        /// </summary>
        /// <value>The sort order.</value>
        public int SortOrder { get; set; }
        #endregion
    }
}
