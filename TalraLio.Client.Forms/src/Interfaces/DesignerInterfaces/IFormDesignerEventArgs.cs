/*
 * Event-argument contract that carries the form designer's view model to handlers.
 */
namespace TalraLio.Client.Forms.Interfaces.DesignerInterfaces
{
    public interface IFormDesignerEventArgs
    {
        IFormDesignerViewModel FormDesignerViewModel { get; set; }
    }
}
