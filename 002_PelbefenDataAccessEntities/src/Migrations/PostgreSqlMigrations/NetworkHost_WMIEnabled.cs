/*
 * Entity Framework Core migration for the PostgreSQL context that adds a required boolean
 * WMIEnabled column to NetworkHost and drops it on rollback.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260618110344_NetworkHost_WMIEnabled")]
    public partial class NetworkHost_WMIEnabled : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Since the column is not nullable, the default of false fills it for every existing
            // row.
            migrationBuilder.AddColumn<bool>(
                name: "WMIEnabled",
                table: "NetworkHost",
                type: "boolean",
                nullable: false,
                defaultValue: false);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Any stored flags are lost; reapplying Up resets every row to false.
            migrationBuilder.DropColumn(
                name: "WMIEnabled",
                table: "NetworkHost");
        }
    }
}
