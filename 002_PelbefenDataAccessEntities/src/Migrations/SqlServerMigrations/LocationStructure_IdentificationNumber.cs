/*
 * Entity Framework Core migration for SQL Server: Up adds an optional IdentificationNumber text
 * column to the LocationStructure table, and Down drops it to reverse the change.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260722115337_LocationStructure_IdentificationNumber")]
    public partial class LocationStructure_IdentificationNumber : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is nullable, so existing LocationStructure rows remain valid without a
            // default value; stored values are capped at 255 characters.
            migrationBuilder.AddColumn<string>(
                name: "IdentificationNumber",
                table: "LocationStructure",
                type: "nvarchar(255)",
                maxLength: 255,
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any identification numbers stored since Up ran.
            migrationBuilder.DropColumn(
                name: "IdentificationNumber",
                table: "LocationStructure");
        }
    }
}
