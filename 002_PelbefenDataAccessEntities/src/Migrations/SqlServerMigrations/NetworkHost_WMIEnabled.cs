/*
 * Adds a required bit column WMIEnabled to the NetworkHost table on SQL Server, and drops it again
 * when rolled back.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260618110141_NetworkHost_WMIEnabled")]
    public partial class NetworkHost_WMIEnabled : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The false default fills rows that already exist, which a non-nullable column needs.
            migrationBuilder.AddColumn<bool>("WMIEnabled", "NetworkHost", "bit", nullable: false, defaultValue: false);
        }
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping it loses stored values, and reapplying Up resets every row to false.
            migrationBuilder.DropColumn("WMIEnabled", "NetworkHost");
        }
    }
}
