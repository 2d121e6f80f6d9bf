using TalraLio.Client.API.Constants;

namespace TalraLio.Client.API
{
    /// <summary>
    /// Client Module
    /// </summary>
    public class ClientModule : IClientModule
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ClientModule"/> class.
        /// </summary>
        /// <param name="module">The module.</param>
        public ClientModule(TalraLioModule module)
        {
            // Module is set only here. AddModule uses this value to reject duplicates.
            Module = module;
        }

        /// <summary>
        /// Gets the module.
        /// </summary>
        /// <value>
        /// The module.
        /// </value>
        public TalraLioModule Module { get; private set; }
    }
}
