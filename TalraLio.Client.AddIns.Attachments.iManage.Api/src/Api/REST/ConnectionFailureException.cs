/*
 * Thrown by ApiCommunicator when the server refuses the connection, keeping the original
 * WebException as the inner exception.
 */
using System;

namespace TalraLio.Client.AddIns.Attachments.iManage.Api.REST
{
    [Serializable]
    internal sealed class ConnectionFailureException : Exception
    {
        internal ConnectionFailureException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
