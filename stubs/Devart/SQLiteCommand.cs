// Stand-in for Devart.Data.SQLite.SQLiteCommand, SQLiteParameter and SQLiteParameterCollection (Devart dotConnect
// for SQLite): the command keeps its own parameters and hands the statement on to a System.Data.SQLite command.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Inner = System.Data.SQLite;

namespace Devart.Data.SQLite
{
    public class SQLiteCommand : DbCommand, ICloneable
    {
        private readonly Inner.SQLiteCommand _inner = new Inner.SQLiteCommand();
        private readonly SQLiteParameterCollection _parameters = new SQLiteParameterCollection();
        private DbConnection _connection;
        private DbTransaction _transaction;

        public SQLiteCommand()
        {
        }

        public SQLiteCommand(string commandText) : this()
        {
            CommandText = commandText;
        }

        public SQLiteCommand(string commandText, SQLiteConnection connection) : this(commandText)
        {
            Connection = connection;
        }

        public override string CommandText
        {
            get { return _inner.CommandText; }
            set { _inner.CommandText = value; }
        }

        public override int CommandTimeout
        {
            get { return _inner.CommandTimeout; }
            set { _inner.CommandTimeout = value; }
        }

        public override CommandType CommandType
        {
            get { return _inner.CommandType; }
            set { _inner.CommandType = value; }
        }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource
        {
            get { return _inner.UpdatedRowSource; }
            set { _inner.UpdatedRowSource = value; }
        }

        public new SQLiteParameterCollection Parameters => _parameters;

        protected override DbParameterCollection DbParameterCollection => _parameters;

        protected override DbConnection DbConnection
        {
            get { return _connection; }
            set
            {
                _connection = value;
                var own = value as SQLiteConnection;
                _inner.Connection = own != null ? own.InnerConnection : (Inner.SQLiteConnection)value;
            }
        }

        protected override DbTransaction DbTransaction
        {
            get { return _transaction; }
            set
            {
                _transaction = value;
                var own = value as SQLiteTransaction;
                _inner.Transaction = (Inner.SQLiteTransaction)(own != null ? own.InnerTransaction : value);
            }
        }

        public override void Cancel()
        {
            _inner.Cancel();
        }

        protected override DbParameter CreateDbParameter()
        {
            return new SQLiteParameter();
        }

        public override void Prepare()
        {
            BindParameters();
            _inner.Prepare();
        }

        public override int ExecuteNonQuery()
        {
            BindParameters();
            return _inner.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            BindParameters();
            return _inner.ExecuteScalar();
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            BindParameters();
            return _inner.ExecuteReader(behavior);
        }

        /// <summary>Copies this command's parameters, with their current values, onto the inner command.</summary>
        private void BindParameters()
        {
            _inner.Parameters.Clear();
            foreach (SQLiteParameter parameter in _parameters)
            {
                var value = parameter.Value ?? DBNull.Value;
                // A parameter given no type takes the type of its value.
                var innerParameter = parameter.HasType
                    ? new Inner.SQLiteParameter(parameter.ParameterName, parameter.DbType)
                    : new Inner.SQLiteParameter(parameter.ParameterName);
                innerParameter.Direction = parameter.Direction;
                innerParameter.Size = parameter.Size;
                innerParameter.IsNullable = parameter.IsNullable;
                innerParameter.SourceColumn = parameter.SourceColumn;
                innerParameter.Value = value;
                _inner.Parameters.Add(innerParameter);
            }
        }

        public object Clone()
        {
            var clone = new SQLiteCommand(CommandText)
            {
                CommandType = CommandType,
                CommandTimeout = CommandTimeout,
                UpdatedRowSource = UpdatedRowSource,
            };
            if (_connection != null)
            {
                clone.Connection = _connection;
            }

            foreach (SQLiteParameter parameter in _parameters)
            {
                clone.Parameters.Add(parameter.Clone());
            }

            return clone;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _inner.Dispose();
            }

            base.Dispose(disposing);
        }
    }

    public class SQLiteParameter : DbParameter
    {
        private DbType _dbType = DbType.String;
        private SQLiteType _sqliteType = SQLiteType.Text;
        private string _parameterName = string.Empty;
        private string _sourceColumn = string.Empty;

        public SQLiteParameter()
        {
        }

        public SQLiteParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public SQLiteParameter(string parameterName, SQLiteType sqliteType)
        {
            ParameterName = parameterName;
            SQLiteType = sqliteType;
        }

        public SQLiteParameter(string parameterName, SQLiteType sqliteType, int size) : this(parameterName, sqliteType)
        {
            Size = size;
        }

        public SQLiteType SQLiteType
        {
            get { return _sqliteType; }
            set
            {
                _sqliteType = value;
                _dbType = SQLiteTypeMap.ToDbType(value);
                HasType = true;
            }
        }

        /// <summary>
        /// Setting DbType marks the parameter as typed but leaves SQLiteType as it was (Text unless
        /// set), and ResetDbType does not touch it either, so the two can disagree here; Devart's
        /// parameter keeps SQLiteType and DbType in step, each set from the other.
        /// </summary>
        public override DbType DbType
        {
            get { return _dbType; }
            set
            {
                _dbType = value;
                HasType = true;
            }
        }

        internal bool HasType { get; private set; }

        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;

        public override bool IsNullable { get; set; }

        public override string ParameterName
        {
            get { return _parameterName; }
            set { _parameterName = value ?? string.Empty; }
        }

        public override int Size { get; set; }

        public override string SourceColumn
        {
            get { return _sourceColumn; }
            set { _sourceColumn = value ?? string.Empty; }
        }

        public override bool SourceColumnNullMapping { get; set; }

        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;

        /// <summary>
        /// Assigning Value does not change DbType here, which stays String until set; at execution
        /// BindParameters hands an untyped parameter to System.Data.SQLite, which types it from its
        /// value. Devart's parameter, like other ADO.NET parameters, infers DbType from the value
        /// assigned.
        /// </summary>
        public override object Value { get; set; }

        public override void ResetDbType()
        {
            _dbType = DbType.String;
            HasType = false;
        }

        public SQLiteParameter Clone()
        {
            return new SQLiteParameter
            {
                ParameterName = ParameterName,
                _sqliteType = _sqliteType,
                _dbType = _dbType,
                HasType = HasType,
                Direction = Direction,
                IsNullable = IsNullable,
                Size = Size,
                SourceColumn = SourceColumn,
                SourceColumnNullMapping = SourceColumnNullMapping,
                SourceVersion = SourceVersion,
                Value = Value,
            };
        }
    }

    public class SQLiteParameterCollection : DbParameterCollection
    {
        private readonly List<SQLiteParameter> _items = new List<SQLiteParameter>();

        public override int Count => _items.Count;

        public override object SyncRoot => ((ICollection)_items).SyncRoot;

        public new SQLiteParameter this[int index]
        {
            get { return _items[index]; }
            set { _items[index] = value; }
        }

        public new SQLiteParameter this[string parameterName]
        {
            get { return _items[IndexOf(parameterName)]; }
            set { _items[IndexOf(parameterName)] = value; }
        }

        public SQLiteParameter Add(string parameterName, SQLiteType sqliteType, int size)
        {
            var parameter = new SQLiteParameter(parameterName, sqliteType, size);
            _items.Add(parameter);
            return parameter;
        }

        public SQLiteParameter Add(string parameterName, SQLiteType sqliteType)
        {
            var parameter = new SQLiteParameter(parameterName, sqliteType);
            _items.Add(parameter);
            return parameter;
        }

        public SQLiteParameter Add(SQLiteParameter parameter)
        {
            _items.Add(parameter);
            return parameter;
        }

        public override int Add(object value)
        {
            _items.Add((SQLiteParameter)value);
            return _items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (var value in values)
            {
                Add(value);
            }
        }

        public override void Clear()
        {
            _items.Clear();
        }

        public override bool Contains(object value)
        {
            return _items.Contains(value as SQLiteParameter);
        }

        public override bool Contains(string value)
        {
            return IndexOf(value) >= 0;
        }

        public override void CopyTo(Array array, int index)
        {
            ((ICollection)_items).CopyTo(array, index);
        }

        public override IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        public override int IndexOf(object value)
        {
            return _items.IndexOf(value as SQLiteParameter);
        }

        public override int IndexOf(string parameterName)
        {
            return _items.FindIndex(p => string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase));
        }

        public override void Insert(int index, object value)
        {
            _items.Insert(index, (SQLiteParameter)value);
        }

        public override void Remove(object value)
        {
            _items.Remove(value as SQLiteParameter);
        }

        public override void RemoveAt(int index)
        {
            _items.RemoveAt(index);
        }

        public override void RemoveAt(string parameterName)
        {
            _items.RemoveAt(IndexOf(parameterName));
        }

        protected override DbParameter GetParameter(int index)
        {
            return _items[index];
        }

        protected override DbParameter GetParameter(string parameterName)
        {
            return _items[IndexOf(parameterName)];
        }

        protected override void SetParameter(int index, DbParameter value)
        {
            _items[index] = (SQLiteParameter)value;
        }

        protected override void SetParameter(string parameterName, DbParameter value)
        {
            _items[IndexOf(parameterName)] = (SQLiteParameter)value;
        }
    }
}
