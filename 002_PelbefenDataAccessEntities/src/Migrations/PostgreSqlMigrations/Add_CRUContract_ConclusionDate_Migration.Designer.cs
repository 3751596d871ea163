#nullable disable

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations;

/// <inheritdoc />
[DbContext(typeof(PostgreSQLEntityContext))]
[Migration("20260608085138_Add_CRUContract_ConclusionDate_Migration")]
public partial class Add_CRUContract_ConclusionDate_Migration : Migration
{
}
