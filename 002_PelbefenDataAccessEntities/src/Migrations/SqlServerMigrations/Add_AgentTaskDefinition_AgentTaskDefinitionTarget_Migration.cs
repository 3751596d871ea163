/*
 * Creates two SQL Server tables through EF Core migrations. AgentTaskDefinition links a scheduler
 * definition, a DralaDex row and an agent task path. AgentTaskDefinitionTarget ties each
 * definition to an agent and a DralaDex row. Up builds the parent table first, then the child
 * table that references it, then one non-unique index per foreign key column. Down removes the
 * tables in reverse dependency order.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations;

[DbContext(typeof(MSSQLEntityContext))]
[Migration("20260316115932_Add_AgentTaskDefinition_AgentTaskDefinitionTarget_Migration")]
public partial class Add_AgentTaskDefinition_AgentTaskDefinitionTarget_Migration : Migration
{
    /// <summary>
    /// Every column is a non-nullable uniqueidentifier with no database default, so the application
    /// must supply every Guid, including Id, on insert.
    /// </summary>
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        migrationBuilder.CreateTable(
            name: "AgentTaskDefinition",
            columns: table => new
            {
                Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                TaskSchedulerDefinitionId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                DralaDexId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                AgentTaskPathId = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_AgentTaskDefinition", x => x.Id);
                // AgentTaskPath, DralaDex and TaskSchedulerDefinition must already exist when
                // this runs. Every foreign key column is non-nullable, so each row needs all three
                // references.
                table.ForeignKey(
                    name: "FK_AgentTaskDefinition_AgentTaskPath_AgentTaskPathId",
                    column: x => x.AgentTaskPathId,
                    principalTable: "AgentTaskPath",
                    principalColumn: "Id");
                // Restrict is set explicitly here, while the other keys leave onDelete at its
                // NoAction default; on SQL Server both reject deleting a DralaDex row that
                // definitions still reference.
                table.ForeignKey(
                    name: "FK_AgentTaskDefinition_DralaDex_DralaDexId",
                    column: x => x.DralaDexId,
                    principalTable: "DralaDex",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Restrict);
                table.ForeignKey(
                    name: "FK_AgentTaskDefinition_TaskSchedulerDefinition_TaskSchedulerDefinitionId",
                    column: x => x.TaskSchedulerDefinitionId,
                    principalTable: "TaskSchedulerDefinition",
                    principalColumn: "Id");
            });

        // This table is created second because its AgentTaskDefinitionId key points at the table
        // above; swapping the two CreateTable calls would fail on the missing principal table.
        migrationBuilder.CreateTable(
            name: "AgentTaskDefinitionTarget",
            columns: table => new
            {
                Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                AgentTaskDefinitionId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                AgentId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                DralaDexId = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_AgentTaskDefinitionTarget", x => x.Id);
                // A definition can have many target rows, and no cascade is configured, so a
                // definition that still has targets cannot be deleted until those targets are
                // removed.
                table.ForeignKey(
                    name: "FK_AgentTaskDefinitionTarget_AgentTaskDefinition_AgentTaskDefinitionId",
                    column: x => x.AgentTaskDefinitionId,
                    principalTable: "AgentTaskDefinition",
                    principalColumn: "Id");
                table.ForeignKey(
                    name: "FK_AgentTaskDefinitionTarget_Agent_AgentId",
                    column: x => x.AgentId,
                    principalTable: "Agent",
                    principalColumn: "Id");
                // DralaDexId is stored on both tables independently; nothing in the schema forces
                // a target's DralaDex to match the one on its definition.
                table.ForeignKey(
                    name: "FK_AgentTaskDefinitionTarget_DralaDex_DralaDexId",
                    column: x => x.DralaDexId,
                    principalTable: "DralaDex",
                    principalColumn: "Id",
                    onDelete: ReferentialAction.Restrict);
            });

        // SQL Server does not index foreign key columns on its own, so each of the six keys gets a
        // plain index to speed joins and the reference checks run when a principal row is deleted.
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

    /// <summary>
    /// Dropping a table also drops its indexes and constraints, so no separate DropIndex or
    /// DropForeignKey calls are needed.
    /// </summary>
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // The child table goes first, because AgentTaskDefinition cannot be dropped while the
        // target table's foreign key still references it.
        migrationBuilder.DropTable(
            name: "AgentTaskDefinitionTarget");

        migrationBuilder.DropTable(
            name: "AgentTaskDefinition");
    }
}
