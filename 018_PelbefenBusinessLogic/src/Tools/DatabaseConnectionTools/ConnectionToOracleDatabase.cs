/*
 * Produces Oracle connections from a TCP descriptor. The database is addressed either by service
 * name on port 1521 or by SID on a caller-chosen port. Both methods only set the connection string
 * and never open the connection, so the caller opens and disposes it.
 */
using Oracle.ManagedDataAccess.Client;
using Pelbefen.Domain.Entities.DataSources;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Tools.DatabaseConnectionTools
{
    public class ConnectionToOracleDatabase
    {
        public ConnectionToOracleDatabase()
        {

        }

        /// <summary>
        /// The port is always 1521 here. The returned task carries the unopened connection.
        /// </summary>
        public async Task<OracleConnection> ConnectionToOracleDb(string host, string serviceName, string userName, string password)
        {
            var oc = new OracleConnection();
            // Host, service name and credentials are inserted verbatim into the descriptor and
            // into the User Id and Password pairs.
            oc.ConnectionString =
                    "Data Source=" +
                    $"(DESCRIPTION =" +
                        $"(ADDRESS = (PROTOCOL = TCP)" +
                            $"(HOST = {host})" +
                            $"(PORT = 1521))" +
                        $"(CONNECT_DATA =" +
                            $"(SERVER = DEDICATED)" +
                            $"(SERVICE_NAME={serviceName})));" +
                    $"User Id={userName};Password={password};";
            return oc;
        }

        /// <summary>
        /// The port is a string, defaulting to "1521", because it is spliced straight into the
        /// descriptor text.
        /// </summary>
        public OracleConnection ConnectionToOracleBySIDDb(string host, string sid, string userName, string password, string port = "1521")
        {
            var oc = new OracleConnection();
            // This uses the same layout as the service-name variant, except that CONNECT_DATA
            // carries SID instead of SERVICE_NAME.
            oc.ConnectionString =
                    "Data Source=" +
                    $"(DESCRIPTION =" +
                        $"(ADDRESS = (PROTOCOL = TCP)" +
                            $"(HOST = {host})" +
                            $"(PORT = {port}))" +
                        $"(CONNECT_DATA =" +
                            $"(SERVER = DEDICATED)" +
                            $"(SID={sid})));" +
                    $"User Id={userName};Password={password};";
            return oc;
        }
    }
}
