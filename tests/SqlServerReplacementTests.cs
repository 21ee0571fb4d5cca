/*
 * Exercises DataAccess against its configured connection. It checks a stored procedure's output
 * parameter and affected-row count, a text query using TOP, brackets, string concatenation with +
 * and NOLOCK, and errors reaching the caller as SqlException. DeleteRequest builds the parameter
 * set shared by the insert and update procedures.
 */
using System.Data;
using System.Data.SqlClient;
using LANSARAUtilityServices;
using Xunit;

namespace LanvoTix.Tests
{
    /// <summary>The SQL Server replacement's rules, through the site's own data helper.</summary>
    public class SqlServerReplacementTests
    {
        private static SqlCommand DeleteRequest(string procedure, string account)
        {
            var command = new SqlCommand(procedure) { CommandType = CommandType.StoredProcedure };
            // Every text parameter is "x", which is why query labels start with "x-". Only the
            // account number differs between calls.
            foreach (var name in new[] { "txtAccountName", "txtSubmittedBy", "txtEmail", "txtDealerID", "IP", "CreatedDate", "txtEffectiveDate", "txtContact", "txtComments" })
                command.Parameters.AddWithValue("@" + name, "x");
            command.Parameters.AddWithValue("@txtAccountNo", account);
            command.Parameters.AddWithValue("@ReadByRep", false);
            return command;
        }

        [Fact]
        public void StoredProcedureGivesItsOutputParameterAndTheRowsItChanged()
        {
            using (var da = new DataAccess("LanvoTixSQL"))
            {
                var insert = DeleteRequest("InsertDeleteRequestForm", "SQLRULES-1");
                // Declared as an int output, so the cast below works once the procedure sets it to
                // the new id.
                insert.Parameters.Add("@RequestID", SqlDbType.Int).Direction = ParameterDirection.Output;
                // runNonQuery must return the affected-row count, here 1 for a single insert.
                Assert.Equal(1, da.runNonQuery(insert));
                int requestId = (int)insert.Parameters["@RequestID"].Value;
                Assert.True(requestId > 0);

                var update = DeleteRequest("UpdateDeleteRequestForm", "SQLRULES-2");
                update.Parameters.AddWithValue("@RequestID", requestId);
                Assert.Equal(1, da.runNonQuery(update));
                // The same command is rerun with id -1, which matches no row, so the count must be
                // 0.
                update.Parameters["@RequestID"].Value = -1;
                Assert.Equal(0, da.runNonQuery(update));
            }
        }

        [Fact]
        public void TextQueryTakesParametersTopAndStringConcatenation()
        {
            using (var da = new DataAccess("LanvoTixSQL"))
            {
                var command = new SqlCommand("SELECT TOP 2 [txtAccountName] + '-' + txtAccountNo 'Label' FROM dbo.DeleteRequest WITH (NOLOCK) WHERE txtAccountNo LIKE @Account ORDER BY RequestID");
                // Three matching rows are inserted first, so TOP 2 has to cut the result down to
                // two.
                for (int i = 0; i < 3; i++) da.runNonQuery(DeleteRequest("InsertDeleteRequestForm", "SQLRULES-" + i));
                // The parameter is added as "@ACCOUNT" while the text says @Account, so parameter
                // names must match regardless of case.
                command.Parameters.AddWithValue("@ACCOUNT", "SQLRULES-%");
                var table = da.runSqlCommand(command);
                // The single-quoted alias becomes the column name.
                Assert.Equal("Label", table.Columns[0].ColumnName);
                Assert.Equal(2, table.Rows.Count);
                Assert.StartsWith("x-SQLRULES-", (string)table.Rows[0]["Label"]);
            }
        }

        [Fact]
        public void PostgresErrorsReachTheCallerAsSqlException()
        {
            using (var da = new DataAccess("LanvoTixSQL"))
            {
                // An unknown procedure must throw SqlException, and the same DataAccess must still
                // answer the scalar query afterwards.
                Assert.Throws<SqlException>(() => da.runSqlCommand(new SqlCommand("NoSuchProcedure") { CommandType = CommandType.StoredProcedure }));
                Assert.Equal(1, da.runSqlCommandScalar<int>(new SqlCommand("SELECT 1")));
            }
        }
    }
}
