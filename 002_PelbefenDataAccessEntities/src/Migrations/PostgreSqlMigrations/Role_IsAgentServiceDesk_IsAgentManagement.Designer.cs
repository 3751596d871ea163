using Microsoft.EntityFrameworkCore.Metadata;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(Models.PostgreSQLEntityContext))]
    [Microsoft.EntityFrameworkCore.Migrations.Migration("20260915113016_Role_IsAgentServiceDesk_IsAgentManagement")]
    public partial class Role_IsAgentServiceDesk_IsAgentManagement : Microsoft.EntityFrameworkCore.Migrations.Migration
    {

    }
}
