/*
 * EF Core migration for the PostgreSQL context that adds a non-nullable boolean IsEntireSubnet
 * column to NetworkDefinition and drops it on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20261014085426_NetworkDefinitionEF_IsEntireSubnet")]
    public partial class NetworkDefinitionEF_IsEntireSubnet : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The false default fills existing rows, so adding a non-nullable column succeeds on a
            // populated table.
            migrationBuilder.AddColumn<bool>(
                name: "IsEntireSubnet",
                table: "NetworkDefinition",
                type: "boolean",
                nullable: false,
                defaultValue: false);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards stored values; reapplying Up resets every row to false.
            migrationBuilder.DropColumn(
                name: "IsEntireSubnet",
                table: "NetworkDefinition");
        }
    }
}
