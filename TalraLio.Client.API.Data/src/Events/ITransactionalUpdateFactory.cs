/*
 * Creates a transactional update of a type deriving from TransactionalUpdate.
 */
namespace TalraLio.Client.API.Data.Events
{
    internal interface ITransactionalUpdateFactory
    {
        ITransactionalUpdate Create<T>() where T : TransactionalUpdate;
    }
}
