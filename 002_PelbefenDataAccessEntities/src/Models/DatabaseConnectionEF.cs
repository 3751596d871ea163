using LinqToDB.Mapping;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models
{
    /// <summary>
    /// One stored database connection. Every connection field is nullable because, as the comments
    /// below show, some apply only to certain engines.
    /// </summary>
    public class DatabaseConnectionEF : HorizonEntityBase
    {
        public string? Name { get; set; }
        /// <summary>
        /// Engine choice decides which of the optional fields below are relevant.
        /// </summary>
        public DatabaseConnectionEngine DatabaseEngine { get; set; }

        //Database names are unique on a server, and the file names of their associated physical files are unique within a file system.
        public string? Server { get; set; }
        public string? DatabaseName { get; set; }

        //oracle
        public string? ServiceName { get; set; } //SID, SERVICE_NAME
        public string? SID { get; set; } //host, port, SID

        public string? UserName { get; set; }
        public string? Password { get; set; }

        public string? DBAPrivilege { get; set; }
        public bool ADAuthorization { get; set; } //used ony for MSSQL connection if true underlying technology provides auth info.
    }
}
