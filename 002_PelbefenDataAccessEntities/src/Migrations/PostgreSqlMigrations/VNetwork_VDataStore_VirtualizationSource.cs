/*
 * Adds a required integer VirtualizationSource column to the VNetwork and VDataStore tables in the
 * PostgreSQL schema, and Down removes both columns again.
 */
#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;
    using Pelbefen.DataAccess.Entities.Models;

    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260330101023_VNetwork_VDataStore_VirtualizationSource")]
    public partial class VNetwork_VDataStore_VirtualizationSource : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is non-nullable, rows already in VNetwork need a value, and the
            // default of 0 supplies it.
            migrationBuilder.AddColumn<int>(
                name: "VirtualizationSource",
                table: "VNetwork",
                type: "integer",
                nullable: false,
                defaultValue: 0);

            // Same shape as the VNetwork column, so existing VDataStore rows also start at 0.
            migrationBuilder.AddColumn<int>(
                name: "VirtualizationSource",
                table: "VDataStore",
                type: "integer",
                nullable: false,
                defaultValue: 0);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any values written after Up ran.
            migrationBuilder.DropColumn(name: "VirtualizationSource", table: "VNetwork");

            migrationBuilder.DropColumn(name: "VirtualizationSource", table: "VDataStore");
        }
    }
}
