/*
 * Module identifiers; no member has value 1, CapMan starting at 2.
 */
namespace TalraLio.Client.API.Constants
{
    public enum TalraLioModule
    {
        Unknown = 0,
        CapMan  = 2,
        Now     = 3,
        NowDesigner = 4
    }
}
