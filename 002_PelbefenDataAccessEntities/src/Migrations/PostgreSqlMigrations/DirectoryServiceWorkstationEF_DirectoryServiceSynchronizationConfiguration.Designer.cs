using Microsoft.EntityFrameworkCore.Migrations;

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    public partial class DirectoryServiceWorkstationEF_DirectoryServiceSynchronizationConfiguration : Migration
    {
    }
}
