// Stand-in for Microsoft.ApplicationBlocks.Data.SqlHelper: SQL Server can't be had here, so each
// stored procedure is called as the PostgreSQL function of that name through Npgsql, its values
// passed as parameters in the order given.
using System.Data;
using Npgsql;

namespace Microsoft.ApplicationBlocks.Data
{
    public sealed class SqlHelper
    {
        public static int ExecuteNonQuery(string connectionString, string spName, params object[] parameterValues)
        {
            using (var connection = new NpgsqlConnection(connectionString))
            {
                connection.Open();
                return CreateCommand(connection, spName, parameterValues).ExecuteNonQuery();
            }
        }

        /// <summary>The reader keeps its connection open until it is closed.</summary>
        public static IDataReader ExecuteReader(string connectionString, string spName, params object[] parameterValues)
        {
            var connection = new NpgsqlConnection(connectionString);
            connection.Open();
            return CreateCommand(connection, spName, parameterValues).ExecuteReader(CommandBehavior.CloseConnection);
        }

        private static NpgsqlCommand CreateCommand(NpgsqlConnection connection, string spName, object[] parameterValues)
        {
            var command = new NpgsqlCommand { Connection = connection };
            var names = new string[parameterValues.Length];
            for (int i = 0; i < parameterValues.Length; i++)
            {
                names[i] = "@p" + i;
                command.Parameters.AddWithValue("p" + i, parameterValues[i]);
            }
            command.CommandText = "SELECT * FROM " + spName + "(" + string.Join(", ", names) + ")";
            return command;
        }
    }
}
