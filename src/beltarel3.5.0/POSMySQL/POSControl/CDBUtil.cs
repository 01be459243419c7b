using System.Configuration;
using System.Data;
using MySql.Data.MySqlClient;

namespace POSMySQL.POSControl
{
    /// <summary>
    /// Database utility of the back office: opens the connection that Web.config names and runs SQL on it.
    /// </summary>
    public class CDBUtil
    {
        /// <summary>
        /// Open a connection to the database of the "POSMySQL" connection string.
        /// </summary>
        /// <returns>an opened connection</returns>
        public MySqlConnection EstablishConnection()
        {
            // A missing "POSMySQL" entry makes the indexer return null and this line throws.
            MySqlConnection objCon = new MySqlConnection(ConfigurationManager.ConnectionStrings["POSMySQL"].ConnectionString);
            // The caller owns the opened connection and must dispose it.
            objCon.Open();
            return objCon;
        }

        /// <summary>
        /// Query the rows of a SELECT command.
        /// </summary>
        /// <returns>a DataTable of the query result</returns>
        public DataTable List(string sql, MySqlConnection objCon)
        {
            DataTable resultDT = new DataTable();
            using (MySqlDataAdapter adapter = new MySqlDataAdapter(sql, objCon))
            {
                // Fill leaves an already open connection open, so the caller still has to close
                // it; a closed connection is opened and closed again by Fill.
                adapter.Fill(resultDT);
            }
            return resultDT;
        }

        /// <summary>
        /// Execute a command that returns no rows (INSERT, UPDATE, DELETE).
        /// </summary>
        /// <returns>the number of rows affected</returns>
        public int sqlExecute(string sql, MySqlConnection objCon)
        {
            using (MySqlCommand command = new MySqlCommand(sql, objCon))
            {
                // The connection must already be open here.
                return command.ExecuteNonQuery();
            }
        }
    }
}
