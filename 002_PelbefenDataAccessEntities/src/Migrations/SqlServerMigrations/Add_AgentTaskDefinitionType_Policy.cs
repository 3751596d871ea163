/*
 * Changes the SQL Server schema so that a task-definition target can point at an agent conditional
 * group, a location structure or an organizational structure as well as an agent, and gives every
 * task definition an integer Type. Up makes AgentId optional, adds three nullable Guid columns,
 * each with an index and a foreign key, and adds Type. Down undoes these steps in reverse order,
 * removing foreign keys and then indexes before their columns, and finally makes AgentId required
 * again.
 */
#nullable disable
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    [DbContextAttribute(typeof(MSSQLEntityContext))]
    [Migration("20260410090219_Add_AgentTaskDefinitionType_Policy")]
    /// <inheritdoc />
    public partial class Add_AgentTaskDefinitionType_Policy : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // AgentId must accept NULL so that a target can use one of the new references in place
            // of an agent.
            migrationBuilder.AlterColumn<Guid>(
                name: "AgentId",
                table: "AgentTaskDefinitionTarget",
                type: "uniqueidentifier",
                nullable: true,
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier");

            // Nullable, so existing target rows stay valid without a value for this column.
            migrationBuilder.AddColumn<Guid>(
                name: "AgentConditionalGroupId",
                table: "AgentTaskDefinitionTarget",
                type: "uniqueidentifier",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "LocationStructureId",
                table: "AgentTaskDefinitionTarget",
                type: "uniqueidentifier",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "OrganizationalStructureId",
                table: "AgentTaskDefinitionTarget",
                type: "uniqueidentifier",
                nullable: true);

            // A NOT NULL column needs a default to fill rows that already exist, so every existing
            // task definition gets Type 0. For example, a table with five rows ends up with five
            // rows whose Type is 0.
            migrationBuilder.AddColumn<int>(
                name: "Type",
                table: "AgentTaskDefinition",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // SQL Server does not index foreign key columns by itself, so these indexes support
            // lookups and joins on the new references.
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

            // No onDelete is given, so AddForeignKey uses ReferentialAction.NoAction and deleting
            // a referenced group is not cascaded to its targets.
            migrationBuilder.AddForeignKey(
                name: "FK_AgentTaskDefinitionTarget_AgentConditionalGroup_AgentConditionalGroupId",
                table: "AgentTaskDefinitionTarget",
                column: "AgentConditionalGroupId",
                principalTable: "AgentConditionalGroup",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_AgentTaskDefinitionTarget_LocationStructure_LocationStructureId",
                table: "AgentTaskDefinitionTarget",
                column: "LocationStructureId",
                principalTable: "LocationStructure",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_AgentTaskDefinitionTarget_OrganizationalStructure_OrganizationalStructureId",
                table: "AgentTaskDefinitionTarget",
                column: "OrganizationalStructureId",
                principalTable: "OrganizationalStructure",
                principalColumn: "Id");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Foreign keys are dropped first because SQL Server will not drop a column that a
            // constraint still depends on.
            migrationBuilder.DropForeignKey(
                name: "FK_AgentTaskDefinitionTarget_AgentConditionalGroup_AgentConditionalGroupId",
                table: "AgentTaskDefinitionTarget");

            migrationBuilder.DropForeignKey(
                name: "FK_AgentTaskDefinitionTarget_LocationStructure_LocationStructureId",
                table: "AgentTaskDefinitionTarget");

            migrationBuilder.DropForeignKey(
                name: "FK_AgentTaskDefinitionTarget_OrganizationalStructure_OrganizationalStructureId",
                table: "AgentTaskDefinitionTarget");

            // Indexes must go before their columns, because SQL Server refuses to drop a column
            // that an index uses.
            migrationBuilder.DropIndex(
                name: "IX_AgentTaskDefinitionTarget_AgentConditionalGroupId",
                table: "AgentTaskDefinitionTarget");

            migrationBuilder.DropIndex(
                name: "IX_AgentTaskDefinitionTarget_LocationStructureId",
                table: "AgentTaskDefinitionTarget");

            migrationBuilder.DropIndex(
                name: "IX_AgentTaskDefinitionTarget_OrganizationalStructureId",
                table: "AgentTaskDefinitionTarget");

            migrationBuilder.DropColumn(
                name: "AgentConditionalGroupId",
                table: "AgentTaskDefinitionTarget");

            migrationBuilder.DropColumn(
                name: "LocationStructureId",
                table: "AgentTaskDefinitionTarget");

            migrationBuilder.DropColumn(
                name: "OrganizationalStructureId",
                table: "AgentTaskDefinitionTarget");

            // Dropping Type discards the value stored in every task definition, so reverting loses
            // that data.
            migrationBuilder.DropColumn(
                name: "Type",
                table: "AgentTaskDefinition");

            // This runs last, after the new reference columns are gone. Any target rows whose
            // AgentId is NULL need a value before the NOT NULL rule can hold, so a default is
            // supplied here.
            migrationBuilder.AlterColumn<Guid>(
                name: "AgentId",
                table: "AgentTaskDefinitionTarget",
                type: "uniqueidentifier",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"),
                oldClrType: typeof(Guid),
                oldType: "uniqueidentifier",
                oldNullable: true);
        }
    }
}
