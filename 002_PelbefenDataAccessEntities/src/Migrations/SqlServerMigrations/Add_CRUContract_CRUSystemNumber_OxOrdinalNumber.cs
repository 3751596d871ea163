/*
 * EF Core migration for the SQL Server context: Up adds two nullable columns to the CRUContract
 * table, and Down drops the same two so the schema returns to its prior shape.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Pelbefen.DataAccess.Entities.Models;
using System.Text.Json;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260706114116_Add_CRUContract_CRUSystemNumber_OxOrdinalNumber")]
    /// <inheritdoc />
    public partial class Add_CRUContract_CRUSystemNumber_OxOrdinalNumber : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so rows already in the table take NULL and need no default; nvarchar(max)
            // sets no length limit.
            migrationBuilder.AddColumn<string>(
                name: "CRUSystemNumber",
                table: "CRUContract",
                type: "nvarchar(max)",
                nullable: true);

            // Also nullable, so existing rows read NULL here rather than 0.
            migrationBuilder.AddColumn<int>(
                name: "OxOrdinalNumber",
                table: "CRUContract",
                type: "int",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards any values stored in these columns.
            migrationBuilder.DropColumn(
                name: "CRUSystemNumber",
                table: "CRUContract");

            migrationBuilder.DropColumn(
                name: "OxOrdinalNumber",
                table: "CRUContract");
        }
    }
}
