using System;

namespace TalraLio.Client.API.Model
{
    /// <summary>
    /// A report that can be picked from the reports drop down.
    /// </summary>
    public class GraphView
    {
        public Guid Id { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Used to determine the position of the reports in the drop down
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// This is to determine on what is the report drawn upon?
        /// 1.Time Spent
        /// 2.Tasks
        /// </summary>
        public int ContentType { get; set; }
        /// <summary>
        /// Total is an integer count with no meaning fixed here.
        /// </summary>
        public int Total { get; set; }
    }
}
