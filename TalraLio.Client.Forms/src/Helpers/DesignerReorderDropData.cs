/*
 * Empty placeholder type with only a parameterless constructor and no members.
 */
using TalraLio.Client.Forms.Interfaces;
using System.Windows;

namespace TalraLio.Client.Forms.Helpers
{
    public class DesignerReorderDropData
    {
        public DesignerReorderDropData()
        {

        }
    }
}
