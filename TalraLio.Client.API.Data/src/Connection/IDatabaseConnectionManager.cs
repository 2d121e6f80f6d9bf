/*
 * Contract for a shared, opened connection that can be released or disposed.
 */
using System;
using System.Data.Common;

namespace TalraLio.Client.API.Data.Connection
{
    internal interface IDatabaseConnectionManager: IDisposable
    {
        DbConnection Connection { get; }
        void ReleaseConnection();
    }
}
