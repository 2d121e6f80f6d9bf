using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Repositories;

namespace TalraLio.Client.API
{
    // The forms in which the client API asks the local cache's unit-of-work provider for a unit of work,
    // each turned into the provider's own GetUnitOfWork(writable, trackChanges). A writable unit holds the
    // cache's write lock until disposed; change tracking needs a writable unit. The named forms have the same
    // parameter types, so each lives in its own class and a call picks the one whose parameter names it uses.

    internal static class UnitOfWorkProviderExtensions
    {
        /// <summary>A unit of work that may save (writable), without automatic change detection.</summary>
        public static IUnitOfWork GetUnitOfWork(this IUnitOfWorkProvider provider)
        {
            return provider.GetUnitOfWork(true, false);
        }
    }

    internal static class UnitOfWorkProviderWriteableExtensions
    {
        public static IUnitOfWork GetUnitOfWork(this IUnitOfWorkProvider provider, bool treatAsWriteable, bool isReadOnly)
        {
            return provider.GetUnitOfWork(treatAsWriteable || !isReadOnly, false);
        }
    }

    internal static class UnitOfWorkProviderTrackingExtensions
    {
        /// <summary>storeNoTrack: false gives a writable unit that detects changes; true a read-only, untracked one.</summary>
        public static IUnitOfWork GetUnitOfWork(this IUnitOfWorkProvider provider, bool storeNoTrack)
        {
            return provider.GetUnitOfWork(!storeNoTrack, !storeNoTrack);
        }
    }

    internal static class UnitOfWorkProviderTransactionExtensions
    {
        public static IUnitOfWork GetUnitOfWork(this IUnitOfWorkProvider provider, bool createTransaction, bool readUncommited)
        {
            return provider.GetUnitOfWork(createTransaction, false);
        }
    }

    internal static class UnitOfWorkProviderCommitExtensions
    {
        /// <summary>
        /// A unit that commits is writable whatever readOnly says (it saves). Read and commit together is how
        /// the task worker changes stored tasks (it edits the rows it reads, and its repository merges
        /// updates): those units detect changes, which gives them the task repository.
        /// </summary>
        public static IUnitOfWork GetUnitOfWork(this IUnitOfWorkProvider provider, bool readOnly = false, bool commit = false)
        {
            return provider.GetUnitOfWork(commit || !readOnly, readOnly && commit);
        }
    }
}
