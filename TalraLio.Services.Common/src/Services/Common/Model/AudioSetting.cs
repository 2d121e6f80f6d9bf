/*
 * Pairs the local and terminal wave formats and gives the pair value equality, so two settings
 * with matching formats compare equal even when they are separate objects.
 */
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    [DataContract]
    public class AudioSetting
    {
        /// <summary>
        /// Compares only the Name of each wave format, using object.Equals, so two settings whose
        /// formats are both null or share names count as equal.
        /// </summary>
        protected bool Equals(AudioSetting other)
        {
            return Equals(LocalWaveFormat?.Name, other.LocalWaveFormat?.Name) && Equals(TerminalWaveFormat?.Name, other.TerminalWaveFormat?.Name);
        }

        /// <summary>
        /// Multiplies the local format's hash by 397 and XORs it with the terminal format's hash,
        /// using 0 for a null format; unchecked lets the multiplication wrap instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                return ((LocalWaveFormat != null ? LocalWaveFormat.GetHashCode() : 0) * 397) ^ (TerminalWaveFormat != null ? TerminalWaveFormat.GetHashCode() : 0);
            }
        }

        [DataMember]
        public WaveFormat LocalWaveFormat { get; set; }

        [DataMember]
        public WaveFormat TerminalWaveFormat { get; set; }

        /// <summary>
        /// Returns false for null, true for the same reference, and false for any other runtime
        /// type, so a subclass instance never equals a base instance.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((AudioSetting)obj);
        }
    }
}
