/*
 * Exposes the model an object wraps.
 */
namespace TalraLio.Client.API.Data.Model
{
    public interface IModelWrapper
    {
        IModel Model { get; }
    }
}
