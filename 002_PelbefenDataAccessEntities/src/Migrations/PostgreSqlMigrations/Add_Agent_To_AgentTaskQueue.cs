using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260320131052_Add_Agent_To_AgentTaskQueue")]
    public partial class Add_Agent_To_AgentTaskQueue : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Rows queued before this column name no agent, so no agent can take them, and the
            // empty id they would get fails the foreign key below; they are deleted first. Down
            // does not bring them back.
            migrationBuilder.Sql(@"DELETE FROM ""AgentTaskQueue"";");

            migrationBuilder.AddColumn<Guid>(
                name: "AgentId",
                table: "AgentTaskQueue",
                type: "uuid",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            migrationBuilder.CreateIndex(
                name: "IX_AgentTaskQueue_AgentId",
                table: "AgentTaskQueue",
                column: "AgentId");

            // With NoAction, deleting an Agent still referenced by a queued task is rejected
            // instead of cascading.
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
            // This reverses the order of Up because the key and index depend on the column, so
            // they are dropped before it.
            migrationBuilder.DropForeignKey(
                name: "FK_AgentTaskQueue_Agent_AgentId",
                table: "AgentTaskQueue");

            migrationBuilder.DropIndex(
                name: "IX_AgentTaskQueue_AgentId",
                table: "AgentTaskQueue");

            migrationBuilder.DropColumn(
                name: "AgentId",
                table: "AgentTaskQueue");
        }
    }
}
