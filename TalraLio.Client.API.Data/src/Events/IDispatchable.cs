/*
 * Dispatches pending events for an update id, then clears them.
 */
using System;

namespace TalraLio.Client.API.Data.Events
{
    internal interface IDispatchable
    {
        void DispatchAndClear(Guid updateId);
    }
}
