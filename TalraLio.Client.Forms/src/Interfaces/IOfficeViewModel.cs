/*
 * String-valued single-item field that also exposes the author's Office.
 */
using TalraLio.Client.API.Model;

namespace TalraLio.Client.Forms.Interfaces
{
    public interface IOfficeViewModel : ISingleItemFieldViewModel<string>
    {
        Office AuthorOffice { get; set; }
    }
}
