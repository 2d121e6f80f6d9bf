/*
 * Priority option for a form field. Equality and hashing come from FormFieldOptionId, so options
 * with the same Id match whatever their colour or flags. New instances start selectable.
 */
using TalraLio.NetCommon;

namespace TalraLio.Client.Common.Infrastructure.Forms.FormFieldOptions
{
    public class PriorityFormFieldOption : FormFieldOptionId
    {
        public PriorityFormFieldOption()
        {
            IsSelectable = true;
        }

        public EscalateType EscalateType { get; set; }
        public int Colour { get; set; }
        public bool IsDefault { get; set; }
        public bool IsSelectable { get; set; }
        public bool IsDefaultDueBy { get; set; }
        
    }
}
