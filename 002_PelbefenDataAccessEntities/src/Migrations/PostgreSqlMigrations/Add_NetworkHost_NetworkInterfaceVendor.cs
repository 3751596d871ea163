/*
 * Adds a nullable text column NetworkInterfaceVendor to the NetworkHost table of the PostgreSQL
 * schema, and removes it again when the migration is rolled back.
 */
#nullable disable

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260729135304_Add_NetworkHost_NetworkInterfaceVendor")]
    public partial class Add_NetworkHost_NetworkInterfaceVendor : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so rows already in NetworkHost get NULL and need no default value.
            migrationBuilder.AddColumn<string>(
                name: "NetworkInterfaceVendor",
                table: "NetworkHost",
                type: "text",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any vendor values stored since Up ran.
            migrationBuilder.DropColumn(
                name: "NetworkInterfaceVendor",
                table: "NetworkHost");
        }
    }
}
