/*
 * Disposes every item of a sequence when it is itself disposed, so a group of disposables can be
 * released by one using block.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Module.Tasks.Helpers
{
    [ExcludeFromCodeCoverage]
    public class EnumerableDisposer<T>: IDisposable where T: IDisposable
    {
        private IEnumerable<T> _items;

        public EnumerableDisposer(IEnumerable<T> items)
        {
            _items = items ?? throw new ArgumentNullException(nameof(items));
        }

        public void Dispose()
        {
            // The sequence is enumerated only here. A lazily evaluated sequence is therefore
            // evaluated at dispose time.
            foreach (var item in _items)
            {
                item.Dispose();
            }
        }
    }
}
