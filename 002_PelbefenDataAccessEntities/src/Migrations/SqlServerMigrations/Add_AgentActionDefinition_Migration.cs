/*
 * Adds the AgentActionDefinition table, with each row tied to one DralaDex row by a required
 * foreign key, and removes it on rollback. Up creates the table, its keys and an index; Down drops
 * the table.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    [DbContextAttribute(typeof(MSSQLEntityContext))]
    [Migration("20260224095504_Add_AgentActionDefinition_Migration")]
    public partial class Add_AgentActionDefinition_Migration : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // DralaDexId is non-nullable, so every definition must reference a DralaDex row. Name
            // and description are capped at 255 and 1024 characters, while InputSchemaJson has no
            // length limit.
            migrationBuilder.CreateTable(
                name: "AgentActionDefinition",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ActionName = table.Column<string>(type: "nvarchar(255)", maxLength: 255, nullable: true),
                    ActionDescription = table.Column<string>(type: "nvarchar(1024)", maxLength: 1024, nullable: true),
                    ActionType = table.Column<int>(type: "int", nullable: false),
                    InputSchemaJson = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    DralaDexId = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    // No database default is declared for the Guid Id, so its value must be
                    // supplied on insert.
                    table.PrimaryKey("PK_AgentActionDefinition", x => x.Id);
                    // Restrict makes deleting a DralaDex row fail while definitions still
                    // reference it, so those definitions must be removed first.
                    table.ForeignKey(
                        name: "FK_AgentActionDefinition_DralaDex_DralaDexId",
                        column: x => x.DralaDexId,
                        principalTable: "DralaDex",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // The index is not unique, so many definitions may share one DralaDex, and lookups by
            // DralaDexId need not scan the table.
            migrationBuilder.CreateIndex(
                name: "IX_AgentActionDefinition_DralaDexId",
                table: "AgentActionDefinition",
                column: "DralaDexId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also removes its index and foreign key, and deletes any stored
            // definitions.
            migrationBuilder.DropTable(
                name: "AgentActionDefinition");
        }
    }
}
