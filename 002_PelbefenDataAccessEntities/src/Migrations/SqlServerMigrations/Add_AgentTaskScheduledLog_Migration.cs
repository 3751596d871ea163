/*
 * Up creates two log tables for scheduled agent tasks: one row per scheduled-task log entry, and
 * beneath it one row per action log entry carrying retry counts, the last error and text columns
 * for input, output and queue payload. Each action log row belongs to exactly one task log row, so
 * deleting a scheduled task or agent removes its task log rows and, through them, their action log
 * rows. The task log table must be created first because the action log table's foreign key points
 * at it. Indexes on each foreign key column are added once both tables exist.
 */
#nullable disable
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260414134216_Add_AgentTaskScheduledLog_Migration")]
    public partial class Add_AgentTaskScheduledLog_Migration : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Neither Guid key column gets a default value here, so each row's Id has to be
            // supplied on insert. RuntimeId is required but has no foreign key, so the database
            // never checks its value against another table.
            migrationBuilder.CreateTable(
                name: "AgentTaskScheduledLog",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    AgentTaskScheduledId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    AgentId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    DralaDexId = table.Column<int>(type: "int", nullable: false),
                    RuntimeId = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AgentTaskScheduledLog", x => x.Id);
                    // Deleting a row in AgentTaskScheduled deletes all its log rows, and the
                    // cascade on the action log table then removes their action rows as well.
                    table.ForeignKey(
                        name: "FK_AgentTaskScheduledLog_AgentTaskScheduled_AgentTaskScheduledId",
                        column: x => x.AgentTaskScheduledId,
                        principalTable: "AgentTaskScheduled",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Deleting an Agent likewise removes every task log row that names it.
                    table.ForeignKey(
                        name: "FK_AgentTaskScheduledLog_Agent_AgentId",
                        column: x => x.AgentId,
                        principalTable: "Agent",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Restrict makes deleting a DralaDex fail while any log row still points
                    // to it.
                    table.ForeignKey(
                        name: "FK_AgentTaskScheduledLog_DralaDex_DralaDexId",
                        column: x => x.DralaDexId,
                        principalTable: "DralaDex",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Retries is required while MaxRetries may be null, so a row can record attempts
            // without any stored limit. The four text columns are nvarchar(max) with no length
            // cap.
            migrationBuilder.CreateTable(
                name: "AgentTaskScheduledActionLog",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    AgentTaskScheduledLogId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    AgentActionDefinitionId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    DralaDexId = table.Column<int>(type: "int", nullable: false),
                    Retries = table.Column<int>(type: "int", nullable: false),
                    MaxRetries = table.Column<int>(type: "int", nullable: true),
                    LastError = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    InputData = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    OutputData = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    QueuePayload = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    RuntimeId = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AgentTaskScheduledActionLog", x => x.Id);
                    // Deleting an action definition removes every action log row that used it,
                    // independent of its parent task log row.
                    table.ForeignKey(
                        name: "FK_AgentTaskScheduledActionLog_AgentActionDefinition_AgentActionDefinitionId",
                        column: x => x.AgentActionDefinitionId,
                        principalTable: "AgentActionDefinition",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // This cascade makes an action log row's lifetime follow its task log row. It
                    // is why a cascade from DralaDex on this table would create a second path.
                    table.ForeignKey(
                        name: "FK_AgentTaskScheduledActionLog_AgentTaskScheduledLog_AgentTaskScheduledLogId",
                        column: x => x.AgentTaskScheduledLogId,
                        principalTable: "AgentTaskScheduledLog",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Must stay Restrict. With Cascade, the action log would be reachable from
                    // DralaDex by two cascade paths (directly and through
                    // AgentTaskScheduledLog), and SQL Server rejects that.
                    table.ForeignKey(
                        name: "FK_AgentTaskScheduledActionLog_DralaDex_DralaDexId",
                        column: x => x.DralaDexId,
                        principalTable: "DralaDex",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // SQL Server does not index foreign key columns by itself. Without these indexes,
            // lookups by parent and the checks run on each parent delete would scan the whole
            // child table.
            migrationBuilder.CreateIndex(
                name: "IX_AgentTaskScheduledActionLog_AgentActionDefinitionId",
                table: "AgentTaskScheduledActionLog",
                column: "AgentActionDefinitionId");

            migrationBuilder.CreateIndex(
                name: "IX_AgentTaskScheduledActionLog_AgentTaskScheduledLogId",
                table: "AgentTaskScheduledActionLog",
                column: "AgentTaskScheduledLogId");

            // Lets the Restrict check on a DralaDex delete find referencing action log rows
            // without a table scan.
            migrationBuilder.CreateIndex(
                name: "IX_AgentTaskScheduledActionLog_DralaDexId",
                table: "AgentTaskScheduledActionLog",
                column: "DralaDexId");

            migrationBuilder.CreateIndex(
                name: "IX_AgentTaskScheduledLog_AgentId",
                table: "AgentTaskScheduledLog",
                column: "AgentId");

            migrationBuilder.CreateIndex(
                name: "IX_AgentTaskScheduledLog_AgentTaskScheduledId",
                table: "AgentTaskScheduledLog",
                column: "AgentTaskScheduledId");

            // Plays the same role for the Restrict foreign key from the task log table to
            // DralaDex.
            migrationBuilder.CreateIndex(
                name: "IX_AgentTaskScheduledLog_DralaDexId",
                table: "AgentTaskScheduledLog",
                column: "DralaDexId");
        }
    }
}
