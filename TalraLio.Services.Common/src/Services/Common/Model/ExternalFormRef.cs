/*
 * Adds no members to FormRef and exists as a separate type for external forms.
 */
namespace TalraLio.Services.Common.Model
{
    public class ExternalFormRef : FormRef
    {
    }
}
