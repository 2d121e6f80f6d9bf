/*
 * Carries an HTTP error from the server: the status code plus, when one could be parsed, the
 * server's error code, message and DMS version. A null error leaves the message and both codes
 * null, with only the status code set.
 */
using System;
using System.Net;
using TalraLio.Client.AddIns.Attachments.iManage.Api.REST.DataContracts;

namespace TalraLio.Client.AddIns.Attachments.iManage.Api.REST
{
    [Serializable]
    internal sealed class ImanageRestException : Exception
    {
        internal ImanageRestException(Error errorResponse, HttpStatusCode statusCode)
            : base(errorResponse?.CodeMessage)
        {
            StatusCode = statusCode;
            ImanageErrorCode = errorResponse?.Code;
            DmsVersion = errorResponse?.DmsVersion;
        }

        public HttpStatusCode StatusCode { get; }

        public string ImanageErrorCode { get; }

        public string DmsVersion { get; }
    }
}
