/*
 * A PostgreSQL schema migration that lets an agent task definition target a conditional group, a
 * location structure or an organizational structure as well as an agent, and gives each task
 * definition an integer Type. Up makes AgentId optional, then adds three nullable uuid reference
 * columns, each with its own index and foreign key, and adds the Type column. Down reverses this:
 * it drops the constraints first, then the indexes and columns, and makes AgentId required again
 * last. The attributes tie the class to PostgreSQLEntityContext, and the migration id fixes its
 * place in EF Core's ordering.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260410090733_Add_AgentTaskDefinitionType_Policy")]
    public partial class Add_AgentTaskDefinitionType_Policy : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // AgentId must become nullable before the other reference columns are added, because a
            // target that points at a group or structure may have no agent.
            migrationBuilder.AlterColumn<Guid>(
                name: "AgentId",
                table: "AgentTaskDefinitionTarget",
                type: "uuid",
                nullable: true,
                oldClrType: typeof(Guid),
                oldType: "uuid");

            // The three new reference columns are all nullable, so existing target rows stay valid
            // with no value in them.
            migrationBuilder.AddColumn<Guid>(
                name: "AgentConditionalGroupId",
                table: "AgentTaskDefinitionTarget",
                type: "uuid",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "LocationStructureId",
                table: "AgentTaskDefinitionTarget",
                type: "uuid",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "OrganizationalStructureId",
                table: "AgentTaskDefinitionTarget",
                type: "uuid",
                nullable: true);

            // The column is non-nullable, so the default of 0 is what existing task definition
            // rows receive when the column is added.
            migrationBuilder.AddColumn<int>(
                name: "Type",
                table: "AgentTaskDefinition",
                type: "integer",
                nullable: false,
                defaultValue: 0);

            // Each new reference column gets its own single-column index, so lookups and foreign
            // key checks on that column do not need a full table scan.
            migrationBuilder.CreateIndex(
                name: "IX_AgentTaskDefinitionTarget_AgentConditionalGroupId",
                table: "AgentTaskDefinitionTarget",
                column: "AgentConditionalGroupId");

            migrationBuilder.CreateIndex(
                name: "IX_AgentTaskDefinitionTarget_LocationStructureId",
                table: "AgentTaskDefinitionTarget",
                column: "LocationStructureId");

            migrationBuilder.CreateIndex(
                name: "IX_AgentTaskDefinitionTarget_OrganizationalStructureId",
                table: "AgentTaskDefinitionTarget",
                column: "OrganizationalStructureId");

            // The foreign key names end in a tilde because they are cut short to fit the
            // identifier length limit. Down must drop them under these exact shortened names.
            // NoAction means the database rejects deleting a referenced row while a target row
            // still points to it.
            migrationBuilder.AddForeignKey(
                name: "FK_AgentTaskDefinitionTarget_AgentConditionalGroup_AgentCondit~",
                table: "AgentTaskDefinitionTarget",
                column: "AgentConditionalGroupId",
                principalTable: "AgentConditionalGroup",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_AgentTaskDefinitionTarget_LocationStructure_LocationStructu~",
                table: "AgentTaskDefinitionTarget",
                column: "LocationStructureId",
                principalTable: "LocationStructure",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_AgentTaskDefinitionTarget_OrganizationalStructure_Organizat~",
                table: "AgentTaskDefinitionTarget",
                column: "OrganizationalStructureId",
                principalTable: "OrganizationalStructure",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The foreign keys are dropped before the indexes and columns they depend on, which
            // undoes Up in reverse order.
            migrationBuilder.DropForeignKey(
                name: "FK_AgentTaskDefinitionTarget_AgentConditionalGroup_AgentCondit~",
                table: "AgentTaskDefinitionTarget");

            migrationBuilder.DropForeignKey(
                name: "FK_AgentTaskDefinitionTarget_LocationStructure_LocationStructu~",
                table: "AgentTaskDefinitionTarget");

            migrationBuilder.DropForeignKey(
                name: "FK_AgentTaskDefinitionTarget_OrganizationalStructure_Organizat~",
                table: "AgentTaskDefinitionTarget");

            migrationBuilder.DropIndex(
                name: "IX_AgentTaskDefinitionTarget_AgentConditionalGroupId",
                table: "AgentTaskDefinitionTarget");

            migrationBuilder.DropIndex(
                name: "IX_AgentTaskDefinitionTarget_LocationStructureId",
                table: "AgentTaskDefinitionTarget");

            migrationBuilder.DropIndex(
                name: "IX_AgentTaskDefinitionTarget_OrganizationalStructureId",
                table: "AgentTaskDefinitionTarget");

            // The reference columns can only be dropped once their foreign keys and indexes are
            // gone.
            migrationBuilder.DropColumn(
                name: "AgentConditionalGroupId",
                table: "AgentTaskDefinitionTarget");

            migrationBuilder.DropColumn(
                name: "LocationStructureId",
                table: "AgentTaskDefinitionTarget");

            migrationBuilder.DropColumn(
                name: "OrganizationalStructureId",
                table: "AgentTaskDefinitionTarget");

            migrationBuilder.DropColumn(
                name: "Type",
                table: "AgentTaskDefinition");

            // This runs after the group and structure columns are gone, so AgentId is once more
            // the only required reference on a target row.
            migrationBuilder.AlterColumn<Guid>(
                name: "AgentId",
                table: "AgentTaskDefinitionTarget",
                type: "uuid",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"),
                oldClrType: typeof(Guid),
                oldType: "uuid",
                oldNullable: true);
        }
    }
}
