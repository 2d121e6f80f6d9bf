/*
 * Converts stored window and display settings to the API model in one direction only; converting
 * back throws NotSupportedException.
 */
using System;
using TalraLio.Client.API.Data.Model;

namespace TalraLio.Client.API.Converters
{
    public class UISettingsConverter : IModelConverter<UISettings, Model.UISettings>
    {
        public Model.UISettings ToApiModel(UISettings model)
        {
            // Checked up front so a null input surfaces as ArgumentNullException naming the
            // parameter, not as a NullReferenceException.
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }
            return new Model.UISettings()
            {
                Id = model.Id,
                WindowX = model.WindowX,
                WindowY = model.WindowY,
                AlwaysOnTop = model.AlwaysOnTop,
                WindowSize = model.WindowSize,
                Height = model.Height,
                Width = model.Width,
                Maximized = model.Maximized,
                MiniMode = model.MiniMode
            };
        }

        public UISettings ToDataModel(Model.UISettings apiModel)
        {
            // Throws for any input, including null.
            throw new NotSupportedException();
        }
    }
}
