/*
 * Adds a required AgentId column to AgentTaskQueue, indexes it and links it to Agent.Id with a
 * foreign key. Down undoes these steps in reverse order, because the key and the index depend on
 * the column.
 */
#nullable disable

using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260320125331_Add_Agent_To_AgentTaskQueue")]
    public partial class Add_Agent_To_AgentTaskQueue : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Rows queued before this column name no agent, so no agent can take them, and the
            // empty id they would get fails the foreign key below; they are deleted first. Down
            // does not bring them back.
            migrationBuilder.Sql("DELETE FROM [AgentTaskQueue];");

            // The column is non-nullable, so every queued row must name an agent. The default only
            // fills rows that exist when the column is added, and the table has just been emptied.
            migrationBuilder.AddColumn<Guid>(
                name: "AgentId",
                table: "AgentTaskQueue",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            // Speeds lookups of an agent's queued tasks and the reference checks SQL Server runs
            // when an Agent row is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_AgentTaskQueue_AgentId",
                table: "AgentTaskQueue",
                column: "AgentId");

            // With NoAction, deleting an Agent that still has queued tasks fails instead of
            // cascading, so those tasks must be removed first.
            migrationBuilder.AddForeignKey(
                name: "FK_AgentTaskQueue_Agent_AgentId",
                table: "AgentTaskQueue",
                column: "AgentId",
                principalTable: "Agent",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The key is dropped first, since SQL Server will not drop a column that a constraint
            // or index still uses.
            migrationBuilder.DropForeignKey(
                name: "FK_AgentTaskQueue_Agent_AgentId",
                table: "AgentTaskQueue");

            migrationBuilder.DropIndex(
                name: "IX_AgentTaskQueue_AgentId",
                table: "AgentTaskQueue");

            // Queued rows remain, but their agent assignment is lost.
            migrationBuilder.DropColumn(
                name: "AgentId",
                table: "AgentTaskQueue");
        }
    }
}
