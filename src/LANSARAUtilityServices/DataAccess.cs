/*
 * Opens the connection named in Web.config once, in the constructor, and runs each caller-built
 * SqlCommand on it, returning a DataTable, a typed first-column value or an affected-row count;
 * runQuery builds and disposes its own command. CRCUtilityServices.DataAccess only reuses it.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace LANSARAUtilityServices
{
    /// <summary>
    /// Runs commands on the database named by a connection string of Web.config, over one
    /// connection that stays open until the object is disposed.
    /// </summary>
    public class DataAccess : IDisposable
    {
        private readonly SqlConnection _connection;

        public DataAccess(string connectionStringName)
        {
            // A name missing from Web.config makes the indexer return null, so this line throws
            // NullReferenceException.
            _connection = new SqlConnection(ConfigurationManager.ConnectionStrings[connectionStringName].ConnectionString);
            _connection.Open();
        }

        public DataTable runSqlCommand(SqlCommand command)
        {
            command.Connection = _connection;
            var table = new DataTable();
            using (var adapter = new SqlDataAdapter(command))
            {
                adapter.Fill(table);
            }
            return table;
        }

        public DataTable runQuery(string query)
        {
            using (var command = new SqlCommand(query))
            {
                return runSqlCommand(command);
            }
        }

        public T runSqlCommandScalar<T>(SqlCommand command)
        {
            command.Connection = _connection;
            object value = command.ExecuteScalar();
            // ExecuteScalar gives null when no row comes back and DBNull when the first column is
            // NULL; both return default(T), such as 0 for int.
            if (value == null || value == DBNull.Value)
            {
                return default(T);
            }
            // Values of other boxed types are converted: an int 5 requested as long becomes 5L,
            // which a plain unboxing cast would reject.
            return value is T ? (T)value : (T)Convert.ChangeType(value, typeof(T));
        }

        public int runNonQuery(SqlCommand command)
        {
            command.Connection = _connection;
            return command.ExecuteNonQuery();
        }

        public void Dispose()
        {
            _connection.Dispose();
        }
    }
}

namespace CRCUtilityServices
{
    /// <summary>The same data helper under the name the call-center pages import.</summary>
    public class DataAccess : LANSARAUtilityServices.DataAccess
    {
        public DataAccess(string connectionStringName) : base(connectionStringName)
        {
        }
    }
}
