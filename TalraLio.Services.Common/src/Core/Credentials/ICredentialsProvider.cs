/*
 * Supplies the current credentials and raises CredentialsChanged when they change.
 */
using System;
using System.Net;
using System.ServiceModel;

namespace TalraLio.Core.Credentials
{
    public interface ICredentialsProvider
    {
        ICredentials GetCredentials();

        event EventHandler CredentialsChanged;
    }
}
