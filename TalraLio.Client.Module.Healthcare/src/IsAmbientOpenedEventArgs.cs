/*
 * Carries the ambient-open flag from IsAmbientSessionOpened to its event handlers.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Talralio.Client.Module.Healthcare
{
    [ExcludeFromCodeCoverage]
    public class IsAmbientOpenedEventArgs : EventArgs
    {
        public bool IsAmbientOpened { get; set; }
    }
}
