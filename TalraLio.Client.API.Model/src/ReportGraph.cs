/*
 * Names a report graph by Guid and holds its integer graph type.
 */
using System;

namespace TalraLio.Client.API.Model
{
    public class ReportGraph
    {
        public Guid Id { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// 1- Monitor 
        /// </summary>
        public int GraphType { get; set; }
    }
}
