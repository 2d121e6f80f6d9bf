/*
 * Copies a language text's Id and Text between the data model and the API model in both
 * directions, with no null checks and no other changes.
 */
using TalraLio.Client.API.Model;

namespace TalraLio.Client.API.Converters
{
    public class LanguageTextConverter : IModelConverter<Data.Model.LanguageText, LanguageText>
    {
        public LanguageText ToApiModel(Data.Model.LanguageText dataModel) => new()
        {
            Id = dataModel.Id,
            Text = dataModel.Text,
        };

        public Data.Model.LanguageText ToDataModel(LanguageText apiModel) => new()
        {
            Id = apiModel.Id,
            Text = apiModel.Text,
        };
    }
}
