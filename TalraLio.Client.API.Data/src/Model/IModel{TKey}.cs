/*
 * A model with a typed, settable Id in addition to IModel's members.
 */
namespace TalraLio.Client.API.Data.Model
{
    public interface IModel<TKey> : IModel
    {
        TKey Id { get; set; }
    }
}
