using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations;
using Models;

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

/// <inheritdoc />
[DbContext(typeof(MSSQLEntityContext))]
[Migration("20260525135238_Add_CRU_MigrationTables")]
public partial class Add_CRU_MigrationTables : Migration
{
}
