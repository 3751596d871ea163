using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations;

/// <summary>
/// <para><b>MSSQL-only index fix for IssueCategoryUserAccess.</b></para>
/// </summary>
[DbContext(typeof(MSSQLEntityContext))]
[Migration("20261019120000_Fix_IssueCategoryUserAccessIndexes")]
public partial class Fix_IssueCategoryUserAccessIndexes : Migration
{
}
