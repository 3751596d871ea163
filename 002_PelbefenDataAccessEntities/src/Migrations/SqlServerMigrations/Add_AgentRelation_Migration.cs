/*
 * An Entity Framework Core migration for the SQL Server context that adds the AgentRelation table,
 * where each row links one DralaDex row and one Agent row and may also link an
 * AgentConditionalGroup row. Up creates the table with its key and three foreign keys, then
 * indexes each foreign key column. Down reverses all of it by dropping the table.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260219100517_Add_AgentRelation_Migration")]
    public partial class Add_AgentRelation_Migration : Migration
    {
        /// <summary>
        /// Needs the AgentConditionalGroup, Agent and DralaDex tables to exist already, since
        /// the foreign keys reference their Id columns.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // No default value is declared for Id, so whoever inserts a row must supply the Guid.
            migrationBuilder.CreateTable(
                name: "AgentRelation",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    DralaDexId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    AgentConditionalGroupId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    AgentId = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AgentRelation", x => x.Id);
                    // AgentConditionalGroupId is nullable, so a relation can have no group, and
                    // SQL Server only checks this constraint when the column holds a value.
                    table.ForeignKey(
                        name: "FK_AgentRelation_AgentConditionalGroupId",
                        column: x => x.AgentConditionalGroupId,
                        principalTable: "AgentConditionalGroup",
                        principalColumn: "Id");
                    // With no onDelete given, EF Core uses NoAction, so SQL Server refuses to
                    // delete an Agent that relations still reference.
                    table.ForeignKey(
                        name: "FK_AgentRelation_AgentId",
                        column: x => x.AgentId,
                        principalTable: "Agent",
                        principalColumn: "Id");
                    table.ForeignKey(
                        name: "FK_AgentRelation_DralaDex_DralaDexId",
                        column: x => x.DralaDexId,
                        principalTable: "DralaDex",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // SQL Server does not index foreign key columns on its own, so each one gets an index
            // here for joins and for the reference checks when parent rows are deleted.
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

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also removes its key, foreign keys and indexes, so they need no
            // separate drops.
            migrationBuilder.DropTable(
                name: "AgentRelation");
        }
    }
}
