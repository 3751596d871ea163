/*
 * Creates the AgentTaskQueue table in PostgreSQL: a uuid key, non-null links to AgentTaskPath and
 * DralaDex rows, an integer status and a creation time, plus an index on each link column. Up
 * applies the change when migrating forward and Down undoes it on rollback.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260320104701_Add_AgentTaskQueue_Migration")]
    public partial class Add_AgentTaskQueue_Migration : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Every column is non-nullable, and CreatedAt stores no time zone offset, so values
            // are kept exactly as written.
            migrationBuilder.CreateTable(
                name: "AgentTaskQueue",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    AgentTaskPathId = table.Column<Guid>(type: "uuid", nullable: false),
                    Status = table.Column<int>(type: "integer", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "timestamp without time zone", nullable: false),
                    DralaDexId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    // No database default is declared for Id, so every insert must supply its
                    // Guid.
                    table.PrimaryKey("PK_AgentTaskQueue", x => x.Id);
                    // No onDelete is given here, so the builder's NoAction default applies and
                    // PostgreSQL also refuses to delete an AgentTaskPath row that queue entries
                    // still reference.
                    table.ForeignKey(
                        name: "FK_AgentTaskQueue_AgentTaskPath_AgentTaskPathId",
                        column: x => x.AgentTaskPathId,
                        principalTable: "AgentTaskPath",
                        principalColumn: "Id");
                    // Restrict makes the database reject deleting a DralaDex row while any
                    // queue entry still references it, so entries must be removed first.
                    table.ForeignKey(
                        name: "FK_AgentTaskQueue_DralaDex_DralaDexId",
                        column: x => x.DralaDexId,
                        principalTable: "DralaDex",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // PostgreSQL does not index foreign key columns by itself; these indexes serve lookups
            // by path or DralaDex and the reference checks when parent rows are deleted.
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
            // Dropping the table also drops its keys and indexes, so no separate DropIndex calls
            // are needed.
            migrationBuilder.DropTable(
                name: "AgentTaskQueue");
        }
    }
}
