/*
 * Schema migration for SQL Server that makes AgentTaskDefinition.TaskSchedulerDefinitionId
 * optional and adds an AgentTaskScheduled table, where each row points to one AgentTaskDefinition
 * and one DralaDex row. Up changes the column, creates the table with its keys, then indexes both
 * foreign-key columns. Down drops the table and then makes the column required again, undoing Up
 * in reverse order. The attributes tie it to MSSQLEntityContext and give its migration id.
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
    [Migration("20260324105226_Add_AgentTaskScheduled_Migration")]
    public partial class Add_AgentTaskScheduled_Migration : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Lets TaskSchedulerDefinitionId hold null; the old type is recorded so Down can
            // reverse the change.
            migrationBuilder.AlterColumn<Guid>(
                name: "TaskSchedulerDefinitionId",
                table: "AgentTaskDefinition",
                type: "uniqueidentifier",
                nullable: true,
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier");

            // Every column is non-nullable and none has a default, so each insert must supply all
            // five values.
            migrationBuilder.CreateTable(
                name: "AgentTaskScheduled",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    AgentTaskDefinitionId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    CreatedDTO = table.Column<DateTime>(type: "datetime2", nullable: false),
                    LastUpdatedDTO = table.Column<DateTime>(type: "datetime2", nullable: false),
                    DralaDexId = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_AgentTaskScheduled", x => x.Id);
                    // Cascade means deleting an AgentTaskDefinition also deletes its
                    // AgentTaskScheduled rows.
                    table.ForeignKey(
                        name: "FK_AgentTaskScheduled_AgentTaskDefinition_AgentTaskDefinitionId",
                        column: x => x.AgentTaskDefinitionId,
                        principalTable: "AgentTaskDefinition",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Restrict blocks deleting a DralaDex row while any AgentTaskScheduled row
                    // still references it.
                    table.ForeignKey(
                        name: "FK_AgentTaskScheduled_DralaDex_DralaDexId",
                        column: x => x.DralaDexId,
                        principalTable: "DralaDex",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Indexes the foreign-key column for lookups by parent and for the cascade delete.
            migrationBuilder.CreateIndex(
                name: "IX_AgentTaskScheduled_AgentTaskDefinitionId",
                table: "AgentTaskScheduled",
                column: "AgentTaskDefinitionId");

            migrationBuilder.CreateIndex(
                name: "IX_AgentTaskScheduled_DralaDexId",
                table: "AgentTaskScheduled",
                column: "DralaDexId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Removes the table created last in Up, together with its keys and indexes.
            migrationBuilder.DropTable(
                name: "AgentTaskScheduled");

            // Makes the column required again; rows that hold null at this point get the default
            // value supplied here, because a non-nullable column cannot keep them.
            migrationBuilder.AlterColumn<Guid>(
                name: "TaskSchedulerDefinitionId",
                table: "AgentTaskDefinition",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"),
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier",
                oldNullable: true);
        }
    }
}
