/*
 * Contract mapping a ControlType to a single-value control field.
 */
using TalraLio.Client.Forms.Interfaces;
using static TalraLio.NetCommon.Forms;

namespace TalraLio.Client.Forms.Factory.Interfaces
{
    public interface ISingleValueFieldFactory
    {
        ISingleValueControlField GetSingleValueControlField(ControlType type);
    }
}
