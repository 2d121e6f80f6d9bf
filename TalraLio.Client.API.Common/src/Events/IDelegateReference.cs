/*
 * Exposes a stored delegate; a null Target ends the subscription the next time it is fired.
 */
using System;

namespace TalraLio.Client.API.Common.Events
{
    internal interface IDelegateReference
    {
        Delegate Target { get; }
    }
}
