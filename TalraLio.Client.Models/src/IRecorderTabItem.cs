/*
 * Tab item contract with header text and a visibility flag.
 */
namespace TalraLio.Client.Models
{
    public interface IRecorderTabItem
    {
        string HeaderText { get; set; }

        bool IsVisible { get; set; }

      }
}
