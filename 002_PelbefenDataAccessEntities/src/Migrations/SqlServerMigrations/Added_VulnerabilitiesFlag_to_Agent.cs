/*
 * Adds two nullable columns to the SQL Server Agent table and removes them on rollback; EF Core
 * runs Up when applying the migration and Down when reverting it, and Down drops exactly the
 * columns Up adds.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

#pragma warning disable CA1814 // prefer jagged arrays over multidimensional

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260416142438_Added_VulnerabilitiesFlag_to_Agent")]
    public partial class Added_VulnerabilitiesFlag_to_Agent : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing Agent rows receive NULL and need no default value.
            migrationBuilder.AddColumn<bool>(
                name: "IsAnyVulnerabilities",
                table: "Agent",
                type: "bit",
                nullable: true);

            // SQL Server float is an 8-byte type matching double; rows without a score stay NULL.
            migrationBuilder.AddColumn<double>(
                name: "VulnerabilityMaxScore",
                table: "Agent",
                type: "float",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any values stored in it, so a rollback loses that data.
            migrationBuilder.DropColumn(
                name: "IsAnyVulnerabilities",
                table: "Agent");

            migrationBuilder.DropColumn(
                name: "VulnerabilityMaxScore",
                table: "Agent");
        }
    }
}
