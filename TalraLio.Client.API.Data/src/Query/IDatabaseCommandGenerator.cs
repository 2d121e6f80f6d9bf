/*
 * Builds a command of a given kind from entity metadata.
 */
namespace TalraLio.Client.API.Data.Query
{
    public interface IDatabaseCommandGenerator
    {
        IDatabaseCommand GenerateCommand(CommandType commandType, EntityMetadata metadata);
    }
}
