/*
 * Transaction handle that is committed or rolled back, then disposed.
 */
using System;

namespace TalraLio.Client.API.Data.Entity
{
    public interface IDbTransaction : IDisposable
    {
        void Commit();

        void Rollback();
    }
}
