// Stand-in for SQL Server, which can't be had here: an EF6 interceptor that keeps the SQL Server connection
// closed and runs each command's text and parameters on PostgreSQL (connection string "Postgres"),
// an OUTPUT clause as RETURNING.
using Npgsql;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Data.Entity.Infrastructure.Interception;
using System.Text.RegularExpressions;

namespace Stubs
{
    public class SqlServerOnPostgres : DatabaseLogFormatter
    {
        public SqlServerOnPostgres() : base(s => { })
        {
        }

        public override void Opening(DbConnection connection, DbConnectionInterceptionContext interceptionContext)
        {
            // Suppressing the open means no SQL Server connection is ever made, and StateGetting
            // then reports it open anyway.
            interceptionContext.SuppressExecution();
        }

        public override void StateGetting(DbConnection connection, DbConnectionInterceptionContext<ConnectionState> interceptionContext)
        {
            interceptionContext.Result = ConnectionState.Open;
        }

        public override void ServerVersionGetting(DbConnection connection, DbConnectionInterceptionContext<string> interceptionContext)
        {
            // Returns a fixed version string, whereas a real SQL Server connection reports its own
            // server's version.
            interceptionContext.Result = "10.50.1600";
        }

        public override void ReaderExecuting(DbCommand command, DbCommandInterceptionContext<DbDataReader> interceptionContext)
        {
            interceptionContext.Result = Run(command).ExecuteReader(CommandBehavior.CloseConnection);
        }

        public override void NonQueryExecuting(DbCommand command, DbCommandInterceptionContext<int> interceptionContext)
        {
            using (NpgsqlCommand run = Run(command))
            using (run.Connection)
                interceptionContext.Result = run.ExecuteNonQuery();
        }

        private static NpgsqlCommand Run(DbCommand command)
        {
            NpgsqlConnection connection = new NpgsqlConnection(ConfigurationManager.ConnectionStrings["Postgres"].ConnectionString);
            connection.Open();
            NpgsqlCommand run = new NpgsqlCommand(Regex.Replace(command.CommandText, @" output inserted\.(\w+)(.*)", "$2 returning $1"), connection);
            foreach (DbParameter parameter in command.Parameters)
                run.Parameters.AddWithValue(parameter.ParameterName, parameter.Value);
            return run;
        }
    }
}
