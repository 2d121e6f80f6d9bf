namespace TalraLio.Client.API.Converters
{
    using Data.Model;

    internal partial class FolderObjectConverter : IModelConverter<FolderObject, Model.FolderObject>
    {
    }
}
