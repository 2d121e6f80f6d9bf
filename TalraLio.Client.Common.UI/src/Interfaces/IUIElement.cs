/*
 * Lets code request focus on an element through an interface.
 */
namespace TalraLio.Client.Common.UI.Interfaces
{
    public interface IUIElement
    {
        void Focus();
    }
}
