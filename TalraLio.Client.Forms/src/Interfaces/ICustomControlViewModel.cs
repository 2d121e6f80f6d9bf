namespace TalraLio.Client.Forms.Interfaces
{
    /// <summary>
    /// A custom control placed on a form: a form field with its own name, description, icon and
    /// preview image (implemented by CustomControlViewModel).
    /// </summary>
    public interface ICustomControlViewModel : IFormField
    {
        string Name { get; }
        string Description { get; }
        string Icon { get; }
        string PreviewImage { get; }
    }
}
