/*
 * Changes the PostgreSQL schema in two places. On AgentTaskPathNode it adds three required integer
 * columns, filling existing rows with fixed defaults. On AgentActionDefinition it adds nine
 * creation, update and removal columns, and links the three user-id columns to UserIdentity
 * through indexes and foreign keys. Up applies these changes in order: columns, then indexes, then
 * constraints. Down undoes them in the reverse order.
 */
using System;
using Pelbefen.DataAccess.Entities.Models;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260402081711_Add_IModificationInformation_To_AgentActionDefinition_And_ExecutionFields_To_AgentTaskPathNode")]
    public partial class Add_IModificationInformation_To_AgentActionDefinition_And_ExecutionFields_To_AgentTaskPathNode : Migration
    {
        /// <summary>
        /// Builds the schema changes in the order they must run, since each index and foreign key
        /// refers to a column added earlier in this method.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so the default is what every existing row receives: 1
            // here, but 0 for the next two columns.
            migrationBuilder.AddColumn<int>(
                name: "ExecutionScope",
                table: "AgentTaskPathNode",
                type: "integer",
                nullable: false,
                defaultValue: 1);

            // Existing rows get 0 because the column is required and no other value is supplied.
            migrationBuilder.AddColumn<int>(
                name: "ExecutionSemantics",
                table: "AgentTaskPathNode",
                type: "integer",
                nullable: false,
                defaultValue: 0);

            // Stored as a plain integer with default 0, so existing rows get 0 here as well.
            migrationBuilder.AddColumn<int>(
                name: "ExecutionSemanticsTimeout",
                table: "AgentTaskPathNode",
                type: "integer",
                nullable: false,
                defaultValue: 0);

            // The three name columns (CreatedBy, UpdatedBy, RemovedBy) are nullable text, so
            // existing rows keep null and need no default.
            migrationBuilder.AddColumn<string>(
                name: "CreatedBy",
                table: "AgentActionDefinition",
                type: "text",
                nullable: true);

            // Nullable uuid, so existing rows have no creator user; the foreign key added below
            // allows null.
            migrationBuilder.AddColumn<Guid>(
                name: "CreatedByUserId",
                table: "AgentActionDefinition",
                type: "uuid",
                nullable: true);

            // CreatedDate is required, so existing rows are set to 0001-01-01 00:00:00
            // (DateTime.MinValue) rather than a real creation time. Code reading old rows sees
            // that value.
            migrationBuilder.AddColumn<DateTime>(
                name: "CreatedDate",
                table: "AgentActionDefinition",
                type: "timestamp without time zone",
                nullable: false,
                defaultValue: new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified));

            migrationBuilder.AddColumn<string>(
                name: "RemovedBy",
                table: "AgentActionDefinition",
                type: "text",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "RemovedByUserId",
                table: "AgentActionDefinition",
                type: "uuid",
                nullable: true);

            // RemovedDate is nullable, unlike CreatedDate and UpdatedDate, so existing rows get
            // null here.
            migrationBuilder.AddColumn<DateTime>(
                name: "RemovedDate",
                table: "AgentActionDefinition",
                type: "timestamp without time zone",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "UpdatedBy",
                table: "AgentActionDefinition",
                type: "text",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "UpdatedByUserId",
                table: "AgentActionDefinition",
                type: "uuid",
                nullable: true);

            // UpdatedDate is required like CreatedDate and gets the same 0001-01-01 value on
            // existing rows.
            migrationBuilder.AddColumn<DateTime>(
                name: "UpdatedDate",
                table: "AgentActionDefinition",
                type: "timestamp without time zone",
                nullable: false,
                defaultValue: new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified));

            // Each user-id column gets an index before its foreign key, so lookups by user and
            // checks against UserIdentity can use the index instead of scanning the table.
            migrationBuilder.CreateIndex(
                name: "IX_AgentActionDefinition_CreatedByUserId",
                table: "AgentActionDefinition",
                column: "CreatedByUserId");

            migrationBuilder.CreateIndex(
                name: "IX_AgentActionDefinition_RemovedByUserId",
                table: "AgentActionDefinition",
                column: "RemovedByUserId");

            migrationBuilder.CreateIndex(
                name: "IX_AgentActionDefinition_UpdatedByUserId",
                table: "AgentActionDefinition",
                column: "UpdatedByUserId");

            // CreatedByUserId must match an Id in UserIdentity or be null. No onDelete argument is
            // given, so the library's default referential action applies.
            migrationBuilder.AddForeignKey(
                name: "FK_AgentActionDefinition_UserIdentity_CreatedByUserId",
                table: "AgentActionDefinition",
                column: "CreatedByUserId",
                principalTable: "UserIdentity",
                principalColumn: "Id");

            // Same rule for the remover column: a non-null value must exist in UserIdentity.Id.
            migrationBuilder.AddForeignKey(
                name: "FK_AgentActionDefinition_UserIdentity_RemovedByUserId",
                table: "AgentActionDefinition",
                column: "RemovedByUserId",
                principalTable: "UserIdentity",
                principalColumn: "Id");

            // Same rule for the updater column. The three constraints differ only in the column
            // they cover.
            migrationBuilder.AddForeignKey(
                name: "FK_AgentActionDefinition_UserIdentity_UpdatedByUserId",
                table: "AgentActionDefinition",
                column: "UpdatedByUserId",
                principalTable: "UserIdentity",
                principalColumn: "Id");
        }

        /// <summary>
        /// Reverses Up by removing the foreign keys, then the indexes, then the columns. Rolling
        /// back discards all data stored in these twelve columns.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The constraints are removed first, so nothing still depends on the indexes and
            // columns dropped after them.
            migrationBuilder.DropForeignKey(
                name: "FK_AgentActionDefinition_UserIdentity_CreatedByUserId",
                table: "AgentActionDefinition");

            migrationBuilder.DropForeignKey(
                name: "FK_AgentActionDefinition_UserIdentity_RemovedByUserId",
                table: "AgentActionDefinition");

            migrationBuilder.DropForeignKey(
                name: "FK_AgentActionDefinition_UserIdentity_UpdatedByUserId",
                table: "AgentActionDefinition");

            // The indexes are dropped after their foreign keys and before their columns.
            migrationBuilder.DropIndex(
                name: "IX_AgentActionDefinition_CreatedByUserId",
                table: "AgentActionDefinition");

            migrationBuilder.DropIndex(
                name: "IX_AgentActionDefinition_RemovedByUserId",
                table: "AgentActionDefinition");

            migrationBuilder.DropIndex(
                name: "IX_AgentActionDefinition_UpdatedByUserId",
                table: "AgentActionDefinition");

            // The three AgentTaskPathNode columns are dropped first, then the nine
            // AgentActionDefinition columns.
            migrationBuilder.DropColumn(
                name: "ExecutionScope",
                table: "AgentTaskPathNode");

            migrationBuilder.DropColumn(
                name: "ExecutionSemantics",
                table: "AgentTaskPathNode");

            migrationBuilder.DropColumn(
                name: "ExecutionSemanticsTimeout",
                table: "AgentTaskPathNode");

            // Dropping the AgentActionDefinition columns in any order works here, because their
            // constraints and indexes are already gone.
            migrationBuilder.DropColumn(
                name: "CreatedBy",
                table: "AgentActionDefinition");

            migrationBuilder.DropColumn(
                name: "CreatedByUserId",
                table: "AgentActionDefinition");

            migrationBuilder.DropColumn(
                name: "CreatedDate",
                table: "AgentActionDefinition");

            migrationBuilder.DropColumn(
                name: "RemovedBy",
                table: "AgentActionDefinition");

            migrationBuilder.DropColumn(
                name: "RemovedByUserId",
                table: "AgentActionDefinition");

            migrationBuilder.DropColumn(
                name: "RemovedDate",
                table: "AgentActionDefinition");

            migrationBuilder.DropColumn(
                name: "UpdatedBy",
                table: "AgentActionDefinition");

            migrationBuilder.DropColumn(
                name: "UpdatedByUserId",
                table: "AgentActionDefinition");

            // UpdatedDate is the last column Up added, so once it is dropped the table matches its
            // earlier shape.
            migrationBuilder.DropColumn(
                name: "UpdatedDate",
                table: "AgentActionDefinition");
        }
    }
}
