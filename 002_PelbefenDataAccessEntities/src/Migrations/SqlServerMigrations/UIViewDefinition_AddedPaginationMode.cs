/*
 * Adds a required integer PaginationMode column to the UIViewDefinition table in the SQL Server
 * schema; Up creates it and Down removes it again.
 */
#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    [DbContext(typeof(Pelbefen.DataAccess.Entities.Models.MSSQLEntityContext))]
    [Migration("20260622084600_UIViewDefinition_AddedPaginationMode")]
    public partial class UIViewDefinition_AddedPaginationMode : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is not nullable, so the default of 0 is what fills it on rows that
            // already exist.
            migrationBuilder.AddColumn<int>(
                name: "PaginationMode",
                table: "UIViewDefinition",
                type: "int",
                nullable: false,
                defaultValue: 0);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards every stored PaginationMode value.
            migrationBuilder.DropColumn(
                name: "PaginationMode",
                table: "UIViewDefinition");
        }
    }
}
