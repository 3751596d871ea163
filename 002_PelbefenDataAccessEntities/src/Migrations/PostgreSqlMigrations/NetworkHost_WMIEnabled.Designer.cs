using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations;

/// <inheritdoc />
[DbContext(typeof(Models.PostgreSQLEntityContext))]
[Migration("20260618110344_NetworkHost_WMIEnabled")]
public partial class NetworkHost_WMIEnabled : Migration {
}
