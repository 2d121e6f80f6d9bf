/*
 * Actions that change a customer account's status.
 */
namespace TalraLio.Core
{
    public enum CustomerAccountAction
    {
        Suspend,
        Restore,
        Cancel,
        Reactivate
    }
}
