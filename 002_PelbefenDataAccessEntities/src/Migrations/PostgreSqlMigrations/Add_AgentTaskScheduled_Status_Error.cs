/*
 * Adds two columns to the PostgreSQL AgentTaskScheduled table and removes them again on rollback;
 * Entity Framework Core runs Up when applying this migration and Down when reverting it.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using NpgsqlTypes;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260324124122_Add_AgentTaskScheduled_Status_Error")]
    public partial class Add_AgentTaskScheduled_Status_Error : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Error is nullable, so existing rows simply hold null and need no default.
            migrationBuilder.AddColumn<string>(
                name: "Error",
                table: "AgentTaskScheduled",
                type: "text",
                nullable: true);

            // Status is NOT NULL, so the default of 0 is needed to fill existing rows when the
            // column is added to a non-empty table.
            migrationBuilder.AddColumn<int>(
                name: "Status",
                table: "AgentTaskScheduled",
                type: "integer",
                nullable: false,
                defaultValue: 0);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the columns discards any stored Error and Status values.
            migrationBuilder.DropColumn(
                name: "Error",
                table: "AgentTaskScheduled");

            migrationBuilder.DropColumn(
                name: "Status",
                table: "AgentTaskScheduled");
        }
    }
}
