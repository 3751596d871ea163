/*
 * Reshapes the AgentTaskPathNode table for the PostgreSQL context by dropping the timeout column
 * and renaming two execution columns in Up. Down renames them back and re-adds the timeout column.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260414122044_Add_AgentTaskPathNode_ExecutionMode")]
    public partial class Add_AgentTaskPathNode_ExecutionMode : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every stored timeout value, and Down cannot bring those
            // values back.
            migrationBuilder.DropColumn(
                name: "ExecutionSemanticsTimeout",
                table: "AgentTaskPathNode");

            // A rename keeps each row's existing value and the column type, so only the name the
            // model maps to changes.
            migrationBuilder.RenameColumn(
                name: "ExecutionSemantics",
                table: "AgentTaskPathNode",
                newName: "ExecutionMode");

            migrationBuilder.RenameColumn(
                name: "ExecutionScope",
                table: "AgentTaskPathNode",
                newName: "ExecutionSession");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.RenameColumn(
                name: "ExecutionSession",
                table: "AgentTaskPathNode",
                newName: "ExecutionScope");

            migrationBuilder.RenameColumn(
                name: "ExecutionMode",
                table: "AgentTaskPathNode",
                newName: "ExecutionSemantics");

            // The column comes back non-nullable with default 0, so every existing row gets 0
            // rather than its former timeout.
            migrationBuilder.AddColumn<int>(
                name: "ExecutionSemanticsTimeout",
                table: "AgentTaskPathNode",
                type: "integer",
                nullable: false,
                defaultValue: 0);
        }
    }
}
