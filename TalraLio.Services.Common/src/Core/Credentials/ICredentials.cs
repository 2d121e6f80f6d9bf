/*
 * Common credential contract: a user name and password, and a method that applies them to WCF
 * ClientCredentials, passed by ref so an implementation may replace the instance.
 */
using System.ServiceModel.Description;

namespace TalraLio.Core.Credentials
{
    public interface ICredentials
    {
        string UserName
        {
            get;
        }

        string Password
        {
            get;
        }

        void PopulateClientCredentials(ref ClientCredentials clientCredentials);
    }
}
