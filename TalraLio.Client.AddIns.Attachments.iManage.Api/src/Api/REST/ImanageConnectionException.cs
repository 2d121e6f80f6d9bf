/*
 * Thrown by IsAuthTokenValid when the connection fails; Message is overridden to put a fixed
 * connection-error sentence before the stored text.
 */
using System;

namespace TalraLio.Client.AddIns.Attachments.iManage.Api.REST
{
    public sealed class ImanageConnectionException : Exception
    {
        private readonly string _customMessage;

        public ImanageConnectionException(string customMessage)
        {
            _customMessage = customMessage;
        }

        public override string Message => $"An error occurred while trying to connect to the iManage Server: {_customMessage}";
    }
}
