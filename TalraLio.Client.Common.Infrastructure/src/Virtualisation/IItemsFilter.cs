namespace TalraLio.Client.Common.Infrastructure.Virtualisation
{
    /// <summary>
    /// Specifies a filter that can be applied to the specified view.
    /// </summary>
    public interface IItemsFilter<in T>
    {
        /// <summary>
        /// Contravariant, so a filter written for a base type can also be used where a derived type
        /// is expected.
        /// </summary>
        void ApplyFilter(T filter);
    }
}
