/*
 * Migrates the PostgreSQL schema so that AgentTaskPathNode rows can point at an AgentTaskPath and
 * carry X and Y values. Up adds the three columns, indexes the link column, then adds the foreign
 * key. Down undoes these steps in reverse order.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260304150101_Add_AgentTaskPathNode_AgentTaskPath_Relation")]
    public partial class Add_AgentTaskPathNode_AgentTaskPath_Relation : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing rows get null and the column can be added to a table that
            // already holds data.
            migrationBuilder.AddColumn<Guid>(
                name: "AgentTaskPathId",
                table: "AgentTaskPathNode",
                type: "uuid",
                nullable: true);

            migrationBuilder.AddColumn<double>(
                name: "X",
                table: "AgentTaskPathNode",
                type: "double precision",
                nullable: true);

            migrationBuilder.AddColumn<double>(
                name: "Y",
                table: "AgentTaskPathNode",
                type: "double precision",
                nullable: true);

            // Indexes the referencing column so that lookups of the nodes for a path, and checks
            // made when a path row is deleted, need not scan the whole table.
            migrationBuilder.CreateIndex(
                name: "IX_AgentTaskPathNode_AgentTaskPathId",
                table: "AgentTaskPathNode",
                column: "AgentTaskPathId");

            // With NoAction, deleting an AgentTaskPath row that nodes still reference fails rather
            // than cascading or setting the column to null.
            migrationBuilder.AddForeignKey(
                name: "FK_AgentTaskPathNode_AgentTaskPath_AgentTaskPathId",
                table: "AgentTaskPathNode",
                column: "AgentTaskPathId",
                principalTable: "AgentTaskPath",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The key must go first, because it depends on the column that is dropped below.
            migrationBuilder.DropForeignKey(
                name: "FK_AgentTaskPathNode_AgentTaskPath_AgentTaskPathId",
                table: "AgentTaskPathNode");

            migrationBuilder.DropIndex(
                name: "IX_AgentTaskPathNode_AgentTaskPathId",
                table: "AgentTaskPathNode");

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
