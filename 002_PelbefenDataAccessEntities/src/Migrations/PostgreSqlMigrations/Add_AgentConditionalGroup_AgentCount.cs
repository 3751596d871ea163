/*
 * EF Core migration for the PostgreSQL context that adds a required integer AgentCount column to
 * AgentConditionalGroup; Down reverses Up exactly.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;
 
#nullable disable
 
namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260223124053_Add_AgentConditionalGroup_AgentCount")]
    public partial class Add_AgentConditionalGroup_AgentCount : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is NOT NULL, the default of 0 fills existing rows; without it,
            // PostgreSQL would reject the column on a non-empty table.
            migrationBuilder.AddColumn<int>(
                name: "AgentCount",
                table: "AgentConditionalGroup",
                type: "integer",
                nullable: false,
                defaultValue: 0);
        }
 
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping discards stored counts, so rolling back and reapplying resets every row to
            // 0.
            migrationBuilder.DropColumn(
                name: "AgentCount",
                table: "AgentConditionalGroup");
        }
    }
}
