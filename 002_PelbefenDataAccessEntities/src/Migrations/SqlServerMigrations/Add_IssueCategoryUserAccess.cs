using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations;

/// <inheritdoc />
[DbContext(typeof(MSSQLEntityContext))]
[Migration("20261016094005_Add_IssueCategoryUserAccess")]
public partial class Add_IssueCategoryUserAccess : Migration {
}
