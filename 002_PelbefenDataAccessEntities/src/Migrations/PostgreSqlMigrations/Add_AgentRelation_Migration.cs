/*
 * Creates the PostgreSQL AgentRelation table, whose rows each link an agent to an agent
 * conditional group and optionally to a DralaDex row, then indexes every foreign-key column. EF
 * Core runs Up when applying the migration and Down when reverting it. Down removes the table and
 * everything defined on it.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260219100855_Add_AgentRelation_Migration")]
    public partial class Add_AgentRelation_Migration : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The Agent, AgentConditionalGroup and DralaDex tables must already exist,
            // because the foreign keys below reference them.
            migrationBuilder.CreateTable(
                name: "AgentRelation",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    AgentId = table.Column<Guid>(type: "uuid", nullable: false),
                    DralaDexId = table.Column<Guid>(type: "uuid", nullable: true),
                    AgentConditionalGroupId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    // Id has no database default, so every insert must supply its uuid.
                    table.PrimaryKey("PK_AgentRelation", x => x.Id);
                    // With no onDelete given, EF Core emits NO ACTION, so deleting a group that
                    // rows still reference fails; the column is non-nullable, so every row needs
                    // an existing group.
                    table.ForeignKey(
                        name: "FK_AgentRelation_AgentConditionalGroupId",
                        column: x => x.AgentConditionalGroupId,
                        principalTable: "AgentConditionalGroup",
                        principalColumn: "Id");
                    // Same NO ACTION behaviour as the group key: an agent with relation rows
                    // cannot be deleted until those rows are removed.
                    table.ForeignKey(
                        name: "FK_AgentRelation_AgentId",
                        column: x => x.AgentId,
                        principalTable: "Agent",
                        principalColumn: "Id");
                    // RESTRICT also blocks deleting a referenced horizon, but rows with a null
                    // DralaDexId skip this check.
                    table.ForeignKey(
                        name: "FK_AgentRelation_DralaDex_DralaDexId",
                        column: x => x.DralaDexId,
                        principalTable: "DralaDex",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // PostgreSQL does not index foreign-key columns on its own; these non-unique indexes
            // speed lookups by each key and the reference checks run when a parent row is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_AgentRelation_AgentConditionalGroupId",
                table: "AgentRelation",
                column: "AgentConditionalGroupId");

            migrationBuilder.CreateIndex(
                name: "IX_AgentRelation_AgentId",
                table: "AgentRelation",
                column: "AgentId");

            migrationBuilder.CreateIndex(
                name: "IX_AgentRelation_DralaDexId",
                table: "AgentRelation",
                column: "DralaDexId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also drops its keys and indexes, and discards any relation rows
            // it holds.
            migrationBuilder.DropTable(
                name: "AgentRelation");
        }
    }
}
