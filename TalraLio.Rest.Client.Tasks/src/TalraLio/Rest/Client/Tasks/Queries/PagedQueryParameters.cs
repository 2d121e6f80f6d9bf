/*
 * Holds paging values, defaulting to skip 0 and limit 50; subclasses extend GetQueryParameters by
 * calling the base first and then adding their own keys.
 */
using System;
using System.Collections.Generic;
using Refit;

namespace TalraLio.Rest.Client.Tasks.Queries
{
    public class PagedQueryParameters : ICloneable
    {
        [Query]
        [AliasAs("$skip")]
        public int? Skip { get; set; } = 0;

        [Query]
        [AliasAs("$limit")]
        public int? Limit { get; set; } = 50;

        internal virtual Dictionary<string, string> GetQueryParameters()
        {
            return new Dictionary<string, string>
            {
                { "$skip", Skip.ToString() },
                { "$limit", Limit.ToString() }
            };
        }

        /// <summary>
        /// Makes a shallow copy of the runtime type, including subclass properties.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
