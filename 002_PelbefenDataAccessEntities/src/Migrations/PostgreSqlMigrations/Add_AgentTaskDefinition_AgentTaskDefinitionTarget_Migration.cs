/*
 * Adds two PostgreSQL tables to the schema of PostgreSQLEntityContext and removes them again on
 * rollback. Up first creates AgentTaskDefinition, which links each row to one AgentTaskPath, one
 * DralaDex and one TaskSchedulerDefinition. It then creates AgentTaskDefinitionTarget, which ties
 * one AgentTaskDefinition to one Agent and one DralaDex, and finally indexes every foreign key
 * column. All key columns are non-nullable uuids, so each row must point at existing parent rows.
 * Down undoes Up by dropping the tables in reverse dependency order.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Pelbefen.DataAccess.Entities.Models;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260316120417_Add_AgentTaskDefinition_AgentTaskDefinitionTarget_Migration")]
    public partial class Add_AgentTaskDefinition_AgentTaskDefinitionTarget_Migration : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // This table is created first because AgentTaskDefinitionTarget declares a foreign key
            // into it, and the referenced table must already exist when that constraint is added.
            migrationBuilder.CreateTable(
                name: "AgentTaskDefinition",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    AgentTaskPathId = table.Column<Guid>(type: "uuid", nullable: false),
                    DralaDexId = table.Column<Guid>(type: "uuid", nullable: false),
                    TaskSchedulerDefinitionId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AgentTaskDefinition", x => x.Id);
                    // No onDelete is given here, so the builder's default of no action applies:
                    // deleting an AgentTaskPath row that is still referenced fails rather than
                    // cascading.
                    table.ForeignKey(
                        name: "FK_AgentTaskDefinition_AgentTaskPath_AgentTaskPathId",
                        column: x => x.AgentTaskPathId,
                        principalTable: "AgentTaskPath",
                        principalColumn: "Id");
                    // Restrict makes PostgreSQL reject deleting a DralaDex row while any
                    // definition still refers to it.
                    table.ForeignKey(
                        name: "FK_AgentTaskDefinition_DralaDex_DralaDexId",
                        column: x => x.DralaDexId,
                        principalTable: "DralaDex",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    // The constraint name is cut to 63 characters, with the tilde marking the cut,
                    // to fit PostgreSQL's identifier length limit.
                    table.ForeignKey(
                        name: "FK_AgentTaskDefinition_TaskSchedulerDefinition_TaskSchedulerDe~",
                        column: x => x.TaskSchedulerDefinitionId,
                        principalTable: "TaskSchedulerDefinition",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateTable(
                name: "AgentTaskDefinitionTarget",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    AgentTaskDefinitionId = table.Column<Guid>(type: "uuid", nullable: false),
                    AgentId = table.Column<Guid>(type: "uuid", nullable: false),
                    DralaDexId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AgentTaskDefinitionTarget", x => x.Id);
                    // Each target row must belong to an existing definition, and because the
                    // delete does not cascade, a definition's targets have to be removed before
                    // the definition itself.
                    table.ForeignKey(
                        name: "FK_AgentTaskDefinitionTarget_AgentTaskDefinition_AgentTaskDefi~",
                        column: x => x.AgentTaskDefinitionId,
                        principalTable: "AgentTaskDefinition",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_AgentTaskDefinitionTarget_Agent_AgentId",
                        column: x => x.AgentId,
                        principalTable: "Agent",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_AgentTaskDefinitionTarget_DralaDex_DralaDexId",
                        column: x => x.DralaDexId,
                        principalTable: "DralaDex",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // PostgreSQL does not index foreign key columns on its own, so each of the six keys
            // gets an index to speed up lookups by parent and the reference checks made when a
            // parent row is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_AgentTaskDefinition_AgentTaskPathId",
                table: "AgentTaskDefinition",
                column: "AgentTaskPathId");

            migrationBuilder.CreateIndex(
                name: "IX_AgentTaskDefinition_DralaDexId",
                table: "AgentTaskDefinition",
                column: "DralaDexId");

            migrationBuilder.CreateIndex(
                name: "IX_AgentTaskDefinition_TaskSchedulerDefinitionId",
                table: "AgentTaskDefinition",
                column: "TaskSchedulerDefinitionId");

            migrationBuilder.CreateIndex(
                name: "IX_AgentTaskDefinitionTarget_AgentId",
                table: "AgentTaskDefinitionTarget",
                column: "AgentId");

            migrationBuilder.CreateIndex(
                name: "IX_AgentTaskDefinitionTarget_AgentTaskDefinitionId",
                table: "AgentTaskDefinitionTarget",
                column: "AgentTaskDefinitionId");

            migrationBuilder.CreateIndex(
                name: "IX_AgentTaskDefinitionTarget_DralaDexId",
                table: "AgentTaskDefinitionTarget",
                column: "DralaDexId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The target table is dropped first because its foreign key points at
            // AgentTaskDefinition. Dropping a table also removes its indexes and constraints, so
            // no separate DropIndex or DropForeignKey calls are needed.
            migrationBuilder.DropTable(
                name: "AgentTaskDefinitionTarget");

            migrationBuilder.DropTable(
                name: "AgentTaskDefinition");
        }
    }
}
