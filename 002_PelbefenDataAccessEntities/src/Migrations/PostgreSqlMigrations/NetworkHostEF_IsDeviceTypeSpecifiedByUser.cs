/*
 * Adds a boolean IsDeviceTypeSpecifiedByUser column to the NetworkHost table of the PostgreSQL
 * context when applied, and removes it again when rolled back.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260622102621_NetworkHostEF_IsDeviceTypeSpecifiedByUser")]
    public partial class NetworkHostEF_IsDeviceTypeSpecifiedByUser : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is NOT NULL, so the default of false fills every existing row; without it
            // PostgreSQL would reject the new column on a non-empty table.
            migrationBuilder.AddColumn<bool>(
                name: "IsDeviceTypeSpecifiedByUser",
                table: "NetworkHost",
                type: "boolean",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any values stored in it, so rolling back and reapplying
            // resets every host to false.
            migrationBuilder.DropColumn(
                name: "IsDeviceTypeSpecifiedByUser",
                table: "NetworkHost");
        }
    }
}
