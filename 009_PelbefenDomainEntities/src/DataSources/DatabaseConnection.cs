/*
 * Holds the settings for one database connection, with fields for both SQL Server and Oracle, and
 * keeps the password encrypted in Password while exposing a decrypted view on demand.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared;
using Pelbefen.Shared.Cryptography;

namespace Pelbefen.Domain.Entities.DataSources;

public class DatabaseConnection : BaseModel
{
    public string Name { get; set; }
    public DatabaseConnectionEngine DatabaseEngine { get; set; }
    //SqlServer
    public string Server { get; set; }
    public string DatabaseName { get; set; }

    //oracle
    public string ServiceName { get; set; }

    public string SID { get; set; }


    public string UserName { get; set; }
    public string Password { get; set; }
    
    //oracle
    public string DBAPrivilege { get; set; }

    //sql
    public bool ADAuthorization { get; set; }

    public string DecryptedPassword
    {
        get
        {
            // A null or empty stored password yields an empty string without calling Decrypt.
            if(string.IsNullOrEmpty(Password))
                return string.Empty;
            return SecretCryptography.Decrypt(Password);
        }
    }
}
