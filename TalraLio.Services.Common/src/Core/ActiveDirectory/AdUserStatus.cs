/*
 * Classifies a directory user's state: valid, invalid or unknown, or which template and department
 * values changed, conflict or came back empty.
 */
namespace TalraLio.Core.ActiveDirectory
{
    public enum AdUserStatus
    {
        Unknown,
        Valid,
        TemplateChanged,
        DepartmentChanged,
        TemplateAndDepartmentChanged,
        MultipleTemplates,
        MultipleDepartments,
        EmptyDepartmentFromAd,
        EmptyDepartmentFromAdWithUpdate,
        Invalid
    }
}
