/*
 * Designer action affecting a visibility condition: removal, move, section removal.
 */
namespace TalraLio.Client.Forms.DesignerEvents
{
    public enum VisibilityConditionAffectedEventSource
    {
        FieldRemoval,
        MoveFieldBetweenSections,
        SectionRemoval
    }
}
