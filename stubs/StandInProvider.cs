// Stand-in for SQL Server, not the real server: an ADO.NET provider that Web.config names as the
// connection's provider. It takes the program's SQL, rewrites the few T-SQL forms the code uses
// (TSql.Rewrite) and hands it to PostgreSQL through Npgsql. Parameters are sent untyped, so that
// PostgreSQL converts them the way SQL Server converts its values.
using System;
using System.Data;
using System.Data.Common;
using Npgsql;
using NpgsqlTypes;

namespace SqlServerStandIn
{
    public sealed class StandInFactory : DbProviderFactory
    {
        public static readonly StandInFactory Instance = new StandInFactory();

        public override DbConnection CreateConnection() { return new StandInConnection(); }
        public override DbCommand CreateCommand() { return new StandInCommand(new NpgsqlCommand(), null); }
        public override DbParameter CreateParameter() { return new NpgsqlParameter(); }
    }

    public sealed class StandInConnection : DbConnection
    {
        internal readonly NpgsqlConnection Inner = new NpgsqlConnection();

        public override string ConnectionString { get { return Inner.ConnectionString; } set { Inner.ConnectionString = value; } }
        public override string Database { get { return Inner.Database; } }
        public override string DataSource { get { return Inner.DataSource; } }
        public override string ServerVersion { get { return Inner.ServerVersion; } }
        public override ConnectionState State { get { return Inner.State; } }
        public override void ChangeDatabase(string databaseName) { Inner.ChangeDatabase(databaseName); }
        public override void Open() { Inner.Open(); }
        public override void Close() { Inner.Close(); }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { return Inner.BeginTransaction(isolationLevel); }
        protected override DbCommand CreateDbCommand() { return new StandInCommand(Inner.CreateCommand(), this); }
        protected override void Dispose(bool disposing) { if (disposing) Inner.Dispose(); base.Dispose(disposing); }
    }

    public sealed class StandInCommand : DbCommand
    {
        private readonly NpgsqlCommand inner;
        private StandInConnection connection;

        internal StandInCommand(NpgsqlCommand inner, StandInConnection connection)
        {
            this.inner = inner;
            this.connection = connection;
        }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get { return inner.CommandTimeout; } set { inner.CommandTimeout = value; } }
        public override CommandType CommandType { get { return inner.CommandType; } set { inner.CommandType = value; } }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get { return inner.UpdatedRowSource; } set { inner.UpdatedRowSource = value; } }
        protected override DbParameterCollection DbParameterCollection { get { return inner.Parameters; } }
        protected override DbTransaction DbTransaction { get { return inner.Transaction; } set { inner.Transaction = (NpgsqlTransaction)value; } }

        protected override DbConnection DbConnection
        {
            get { return connection; }
            set { connection = (StandInConnection)value; inner.Connection = connection == null ? null : connection.Inner; }
        }

        public override void Cancel() { inner.Cancel(); }
        /// <summary>
        /// Does nothing, unlike SqlCommand.Prepare, which has the server prepare the statement;
        /// each execution still rewrites and sends the text anew.
        /// </summary>
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() { return inner.CreateParameter(); }

        public override int ExecuteNonQuery() { return Ready().ExecuteNonQuery(); }
        public override object ExecuteScalar() { return Ready().ExecuteScalar(); }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return Ready().ExecuteReader(behavior); }

        /// <summary>
        /// Rewrites the text and lets PostgreSQL infer the type of text values; a bit is 1 or 0.
        /// </summary>
        private NpgsqlCommand Ready()
        {
            inner.CommandText = TSql.Rewrite(CommandText);
            foreach (NpgsqlParameter parameter in inner.Parameters)
            {
                if (parameter.Value is bool) parameter.Value = (bool)parameter.Value ? 1 : 0;
                else if (parameter.Value is string) parameter.NpgsqlDbType = NpgsqlDbType.Unknown;
            }
            return inner;
        }

        protected override void Dispose(bool disposing) { if (disposing) inner.Dispose(); base.Dispose(disposing); }
    }
}
