#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(Pelbefen.DataAccess.Entities.Models.MSSQLEntityContext))]
    [Microsoft.EntityFrameworkCore.Migrations.Migration("20260528121549_DirectoryServiceWorkstationEF_DirectoryServiceSynchronizationConfiguration")]

    /// <inheritdoc />
    public partial class DirectoryServiceWorkstationEF_DirectoryServiceSynchronizationConfiguration : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
    }
}
