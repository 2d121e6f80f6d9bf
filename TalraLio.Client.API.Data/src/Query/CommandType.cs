/*
 * Kind of database write a command performs: insert, update or delete.
 */
namespace TalraLio.Client.API.Data.Query
{
    public enum CommandType
    {
        Insert, 
        Update,
        Delete
    }
}
