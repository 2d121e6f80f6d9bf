// Stand-in for Devart.Data.SQLite.SQLiteType (Devart dotConnect for SQLite): the column types a parameter is bound as.
using System.Data;

namespace Devart.Data.SQLite
{
    public enum SQLiteType
    {
        Int32,
        Int64,
        Double,
        Text,
        Blob,
        DateTime,
        Guid,
        Boolean,
    }

    internal static class SQLiteTypeMap
    {
        public static DbType ToDbType(SQLiteType type)
        {
            switch (type)
            {
                case SQLiteType.Int32: return DbType.Int32;
                case SQLiteType.Int64: return DbType.Int64;
                case SQLiteType.Double: return DbType.Double;
                case SQLiteType.Blob: return DbType.Binary;
                case SQLiteType.DateTime: return DbType.DateTime;
                case SQLiteType.Guid: return DbType.Guid;
                case SQLiteType.Boolean: return DbType.Boolean;
                default: return DbType.String;
            }
        }
    }
}
