/*
 * Form field option whose equality and hash code depend only on Id, so it matches any
 * FormFieldOption that has the same Id.
 */
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;

namespace TalraLio.Client.Common.Infrastructure.Forms.FormFieldOptions
{
    public class FormFieldOptionId : FormFieldOption
    {
        public override bool Equals(object obj)
        {
            var other = obj as FormFieldOption;

            return other != null && Id == other.Id;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
