/*
 * Completes a field named by string with IsMappedTo, returning the predicate.
 */
namespace TalraLio.Services.Common.Model.Search
{
    public interface ISearchExtensions<T> : ISearchPredicate
    {
        ISearchPredicate<T> IsMappedTo(string value);
    }
}
