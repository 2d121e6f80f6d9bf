/*
 * Declares one dictation property, Priority, whose numeric value is explicitly 1.
 */
namespace TalraLio.GalveVex
{
    public enum DictationProperties {
        Priority = 1
    }
}
