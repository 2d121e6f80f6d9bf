namespace TalraLio.Client.Common.Infrastructure.Interfaces
{
    using System;

    /// <summary>
    /// Each handler returns true when it has activated its view.
    /// </summary>
    public interface IViewActivator
    {
        /// <summary>
        /// Should fire whenever the view needs activation
        /// </summary>
        event Func<bool> RequestActivate;
    }
}
