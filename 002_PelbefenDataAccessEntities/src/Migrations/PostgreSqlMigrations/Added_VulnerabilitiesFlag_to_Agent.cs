/*
 * Adds two nullable columns to the Agent table in the PostgreSQL schema when applied, and Down
 * drops the same two so that a rollback returns the table to its earlier shape.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations;

/// <inheritdoc />
[DbContext(typeof(PostgreSQLEntityContext))]
[Migration("20260416142711_Added_VulnerabilitiesFlag_to_Agent")]
public partial class Added_VulnerabilitiesFlag_to_Agent : Migration
{
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // The column is nullable with no default, so existing Agent rows hold NULL here rather
        // than false.
        migrationBuilder.AddColumn<bool>(
            name: "IsAnyVulnerabilities",
            table: "Agent",
            type: "boolean",
            nullable: true);

        migrationBuilder.AddColumn<double>(
            name: "VulnerabilityMaxScore",
            table: "Agent",
            type: "double precision",
            nullable: true);
    }

    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        migrationBuilder.DropColumn(
            name: "IsAnyVulnerabilities",
            table: "Agent");

        // Dropping these columns discards any stored values, and reapplying Up brings them back
        // empty.
        migrationBuilder.DropColumn(
            name: "VulnerabilityMaxScore",
            table: "Agent");
    }
}
