using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations;

/// <inheritdoc />
[DbContext(typeof(MSSQLEntityContext))]
[Migration("20260929105556_Add_IssueCancel_To_Issue")]
public partial class Add_IssueCancel_To_Issue: Migration
{
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder) { }
}
