/*
 * Reshapes the AgentTaskPathNode table for SQL Server. Up discards the timeout column and renames
 * two columns, which keeps their stored values. Down reverses these steps in the opposite order.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260414121753_Add_AgentTaskPathNode_ExecutionMode")]
    public partial class Add_AgentTaskPathNode_ExecutionMode : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping discards every stored timeout value, so a later Down cannot bring them
            // back.
            migrationBuilder.DropColumn(
                name: "ExecutionSemanticsTimeout",
                table: "AgentTaskPathNode");

            // A rename rather than a drop and add keeps each row's existing value under the new
            // column name.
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
            // Down undoes Up's renames first and then re-adds the dropped column, mirroring Up in
            // reverse.
            migrationBuilder.RenameColumn(
                name: "ExecutionSession",
                table: "AgentTaskPathNode",
                newName: "ExecutionScope");

            migrationBuilder.RenameColumn(
                name: "ExecutionMode",
                table: "AgentTaskPathNode",
                newName: "ExecutionSemantics");

            // The column is non-null, so existing rows need a default. Every row gets 0, not the
            // timeout it held before Up ran.
            migrationBuilder.AddColumn<int>(
                name: "ExecutionSemanticsTimeout",
                table: "AgentTaskPathNode",
                type: "int",
                nullable: false,
                defaultValue: 0);
        }
    }
}
