using System;
using System.Collections.Generic;

namespace TalraLio.Client.API.Extensions
{
    /// <summary>
    /// ForEach over any sequence (the code called Unity 2's ObjectBuilder2 extension of this name, which Unity 5 no longer has).
    /// </summary>
    internal static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> sequence, Action<T> action)
        {
            foreach (var item in sequence)
            {
                action(item);
            }
        }
    }
}
