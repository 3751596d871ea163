/*
 * Builds an SQL Server connection from a stored data-source record. A flag on the record chooses
 * Windows integrated security or an SQL login. The connection is returned unopened, so the caller
 * opens and disposes it.
 */
using Microsoft.Data.SqlClient;
using Pelbefen.Domain.Entities.DataSources;

namespace Pelbefen.BusinessLogic.Tools.DatabaseConnectionTools
{
    public class ConnectionToMSSQLDatabase
    {

        public ConnectionToMSSQLDatabase()
        {
            
        }
        public SqlConnection ConnectionToMSSQLDb(DatabaseConnection d)
        {
            string connectionString;
            // Only an explicit true selects integrated security. Any other value falls through to
            // the user name and decrypted password.
            if(d.ADAuthorization == true)
            {
                // The record's user name and password are not used on this path.
                connectionString = $"Server={d.Server};Database={d.DatabaseName};Integrated Security=SSPI;";
            }
            else
            {
                // The builder formats each value as the connection-string syntax requires.
                var sqlConnectionStringBuilder = new SqlConnectionStringBuilder
                {
                    DataSource = d.Server,
                    InitialCatalog = d.DatabaseName,
                    UserID = d.UserName,
                    Password = d.DecryptedPassword
                };
                connectionString = sqlConnectionStringBuilder.ConnectionString;
            }
            return new SqlConnection(connectionString);
        }
    }
}
