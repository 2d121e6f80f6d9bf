/*
 * Disposable context whose only operation is initialisation.
 */
using System;

namespace TalraLio.Client.API.Data.Entity
{
    public interface ISimpleDbContext : IDisposable
    {
        void Initialise();
    }
}
