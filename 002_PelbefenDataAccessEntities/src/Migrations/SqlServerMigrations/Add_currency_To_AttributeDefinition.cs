/*
 * Adds a nullable Currency text column to the AttributeDefinition table on SQL Server, and drops
 * it again on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations;

[Migration("20260414071126_Add_currency_To_AttributeDefinition")]
[DbContext(typeof(Models.MSSQLEntityContext))]
public partial class Add_currency_To_AttributeDefinition : Migration
{
    protected override void Up(Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
    {
        // The positional arguments give type nvarchar(max), the default schema and nullable true,
        // so existing rows get NULL.
        migrationBuilder.AddColumn<string>("Currency", "AttributeDefinition", "nvarchar(max)", null, null, false, null, true);
    }

    protected override void Down(Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
    {
        // Rolling back deletes any stored currency values.
        migrationBuilder.DropColumn("Currency", "AttributeDefinition");
    }
}
