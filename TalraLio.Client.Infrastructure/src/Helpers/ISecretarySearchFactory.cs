/*
 * Creates the user form field used for searching secretaries.
 */
using TalraLio.Client.Forms.Interfaces;

namespace TalraLio.Client.Infrastructure.Helpers
{
    public interface ISecretarySearchFactory
    {
        IUserFormField CreateSecretarySearchField();
    }
}
