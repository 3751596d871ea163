/*
 * Adds a nullable, unlimited-length text column NetworkInterfaceVendor to the NetworkHost table,
 * and Down removes it again; the DbContext attribute binds the migration to MSSQLEntityContext.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260729134927_Add_NetworkHost_NetworkInterfaceVendor")]
    public partial class Add_NetworkHost_NetworkInterfaceVendor : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Being nullable, the column can be added to a table with existing rows without a
            // default; those rows get NULL.
            migrationBuilder.AddColumn<string>(
                name: "NetworkInterfaceVendor",
                table: "NetworkHost",
                type: "nvarchar(max)",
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
