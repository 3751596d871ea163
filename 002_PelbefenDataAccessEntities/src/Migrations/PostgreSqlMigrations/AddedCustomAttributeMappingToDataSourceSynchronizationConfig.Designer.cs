#pragma warning disable CA1861
#pragma warning disable CA1062
#nullable disable
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260227092023_AddedCustomAttributeMappingToDataSourceSynchronizationConfig")]
    public partial class AddedCustomAttributeMappingToDataSourceSynchronizationConfig : Migration
    {
    }
}
