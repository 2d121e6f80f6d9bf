/*
 * Pairs a data item with its index, both freely settable.
 */
using System;

namespace TalraLio.Client.Common.Infrastructure.Virtualisation
{
    public class VirtualItem<T>
    {
        public T Data { get; set; }

        public int Index { get; set; }
    }
}
