/*
 * Whether an escalation comes from a priority or a workflow.
 */
namespace TalraLio.NetCommon
{
    public enum TalraLioEscalationType
    {
        Priority,
        Workflow
    }
}
