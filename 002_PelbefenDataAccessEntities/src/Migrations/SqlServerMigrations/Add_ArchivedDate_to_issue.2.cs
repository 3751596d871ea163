#nullable disable

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations;

/// <inheritdoc />
[DbContext(typeof(MSSQLEntityContext))]
[Migration("20260213152149_Add_ArchivedDate_to_issue")]
public partial class Add_ArchivedDate_to_issue : Migration
{
}
