using System.Globalization;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    /// <summary>
    /// Event triggered when the proofing options have changed.
    /// </summary>
    public class ProofingOptionsChangedEvent : PubSubEvent<ProofingOptionsChangedEventArgs>
    {
    }

    /// <summary>
    /// Holds data relating to the settings relevant to the <see cref="ProofingOptionsChangedEvent"/>    
    /// </summary>
    public class ProofingOptionsChangedEventArgs
    {
        /// <summary>
        /// Indicates if the spellchecker is enabled
        /// </summary>
        public bool SpellCheckEnabled { get; set; }

        /// <summary>
        /// Indicates if Karaoke has been enabled
        /// </summary>
        public bool KaraokeEnabled { get; set; }

        /// <summary>
        /// Shows if the option allowing the text to scroll while playing back audio is enabled
        /// </summary>
        public bool KaraokeScrollingEnabled { get; set; }

        /// <summary>
        /// Indicates the specific culture to use for the spell checker
        /// </summary>
        public CultureInfo SelectedCulture { get; set; }
    }
}
