/*
 * Two-way conversion between an export model and an API model, both reference types.
 */
namespace TalraLio.Client.API.Converters
{
	public interface IExportModelConverter<TExportModel, TApiModel> 
		where TExportModel : class
		where TApiModel : class
	{
		TApiModel ToApiModel(TExportModel exportmodel);
		TExportModel ToExportModel(TApiModel apiModel);
	}
}
