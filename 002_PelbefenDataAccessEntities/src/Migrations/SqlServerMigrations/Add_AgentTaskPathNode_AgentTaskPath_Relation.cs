/*
 * Schema migration for SQL Server that links AgentTaskPathNode rows to AgentTaskPath and gives
 * each node optional X and Y coordinates. Up adds the three nullable columns, indexes the link
 * column and then constrains it to AgentTaskPath.Id. Down undoes these steps in reverse order, so
 * the constraint and index are gone before their column is dropped.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260304145852_Add_AgentTaskPathNode_AgentTaskPath_Relation")]
    public partial class Add_AgentTaskPathNode_AgentTaskPath_Relation : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so rows already in the table take NULL and need no default value or
            // backfill.
            migrationBuilder.AddColumn<Guid>(
                name: "AgentTaskPathId",
                table: "AgentTaskPathNode",
                type: "uniqueidentifier",
                nullable: true);

            // X and Y are nullable too, so existing nodes simply have no coordinates after the
            // upgrade.
            migrationBuilder.AddColumn<double>(
                name: "X",
                table: "AgentTaskPathNode",
                type: "float",
                nullable: true);

            migrationBuilder.AddColumn<double>(
                name: "Y",
                table: "AgentTaskPathNode",
                type: "float",
                nullable: true);

            // The index is created before the constraint and lets nodes be found by their path
            // without a table scan.
            migrationBuilder.CreateIndex(
                name: "IX_AgentTaskPathNode_AgentTaskPathId",
                table: "AgentTaskPathNode",
                column: "AgentTaskPathId");

            migrationBuilder.AddForeignKey(
                name: "FK_AgentTaskPathNode_AgentTaskPath_AgentTaskPathId",
                table: "AgentTaskPathNode",
                column: "AgentTaskPathId",
                principalTable: "AgentTaskPath",
                principalColumn: "Id");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The foreign key must go first, because SQL Server will not drop a column that a
            // constraint still uses.
            migrationBuilder.DropForeignKey(
                name: "FK_AgentTaskPathNode_AgentTaskPath_AgentTaskPathId",
                table: "AgentTaskPathNode");

            migrationBuilder.DropIndex(
                name: "IX_AgentTaskPathNode_AgentTaskPathId",
                table: "AgentTaskPathNode");

            // The link column can be dropped only after both its constraint and its index are
            // removed above.
            migrationBuilder.DropColumn(
                name: "AgentTaskPathId",
                table: "AgentTaskPathNode");

            migrationBuilder.DropColumn(
                name: "X",
                table: "AgentTaskPathNode");

            migrationBuilder.DropColumn(
                name: "Y",
                table: "AgentTaskPathNode");
        }
    }
}
