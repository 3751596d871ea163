/*
 * Creates the SQL Server table for queued agent tasks, where each row links one AgentTaskPath row
 * and one DralaDex row, and Down removes it again. Up needs the AgentTaskPath and DralaDex tables
 * to exist already, because the two foreign keys point at their Id columns.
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
    [Migration("20260320104258_Add_AgentTaskQueue_Migration")]
    public partial class Add_AgentTaskQueue_Migration : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // No database default is set for any column, so every insert must supply Id, QueuedAt
            // and both reference values. SourceRequestId has no foreign key, so the database
            // accepts any Guid there.
            migrationBuilder.CreateTable(
                name: "AgentTaskQueue",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    AgentTaskPathId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    DralaDexId = table.Column<int>(type: "int", nullable: false),
                    QueuedAt = table.Column<DateTime>(type: "datetime2", nullable: false),
                    SourceRequestId = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    // Id is the only key, so two rows with the same path and DralaDex pair are
                    // allowed.
                    table.PrimaryKey("PK_AgentTaskQueue", x => x.Id);
                    // On SQL Server, NoAction and Restrict both reject deleting an AgentTaskPath
                    // or DralaDex row while queue entries still reference it. Those entries
                    // must be removed first.
                    table.ForeignKey(
                        name: "FK_AgentTaskQueue_AgentTaskPath_AgentTaskPathId",
                        column: x => x.AgentTaskPathId,
                        principalTable: "AgentTaskPath",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.NoAction);
                    table.ForeignKey(
                        name: "FK_AgentTaskQueue_DralaDex_DralaDexId",
                        column: x => x.DralaDexId,
                        principalTable: "DralaDex",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // These indexes are not unique. They speed up lookups by each foreign key column and
            // the reference check the database runs when a parent row is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_AgentTaskQueue_AgentTaskPathId",
                table: "AgentTaskQueue",
                column: "AgentTaskPathId");

            migrationBuilder.CreateIndex(
                name: "IX_AgentTaskQueue_DralaDexId",
                table: "AgentTaskQueue",
                column: "DralaDexId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also removes its keys and indexes, and any queued rows are lost.
            // The referenced tables stay as they are.
            migrationBuilder.DropTable(
                name: "AgentTaskQueue");
        }
    }
}
