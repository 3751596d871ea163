/*
 * Renames the soft-removal columns of ConfigurationItemRelation to a disabling vocabulary and adds
 * nullable audit columns recording who disabled a relation and when. Up drops the two foreign keys
 * on the columns being renamed, renames the columns and their indexes, adds the new columns, and
 * then re-creates the keys under names that match the new column names. A third key is also added,
 * linking the new user column to UserIdentity. Down reverses each step in the opposite order, so
 * the keys are always dropped before their columns are renamed or removed.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260225113828_AddedDisabledToCIRelation")]
    public partial class AddedDisabledToCIRelation : Migration
    {
        /// <summary>
        /// The PostgreSQLEntityContext attribute on the class binds this migration to that context.
        /// Running it against another provider would not apply the same column types.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The trailing ~ is part of the stored constraint name, so the string must match it
            // exactly or the drop fails. The constraint is re-created at the end of this method
            // under a name that follows the renamed column.
            migrationBuilder.DropForeignKey(
                name: "FK_ConfigurationItemRelation_IssueRelation_RemovingIssueRelati~",
                table: "ConfigurationItemRelation");

            migrationBuilder.DropForeignKey(
                name: "FK_ConfigurationItemRelation_Issue_RemovingIssueId",
                table: "ConfigurationItemRelation");

            migrationBuilder.RenameColumn(
                name: "RemovingIssueRelationId",
                table: "ConfigurationItemRelation",
                newName: "DisablingIssueRelationId");

            migrationBuilder.RenameColumn(
                name: "RemovingIssueId",
                table: "ConfigurationItemRelation",
                newName: "DisablingIssueId");

            // Renaming the column in place, rather than dropping it and adding a new one, keeps
            // the existing flag value in every row.
            migrationBuilder.RenameColumn(
                name: "IsRemoved",
                table: "ConfigurationItemRelation",
                newName: "Disabled");

            migrationBuilder.RenameIndex(
                name: "IX_ConfigurationItemRelation_RemovingIssueRelationId",
                table: "ConfigurationItemRelation",
                newName: "IX_ConfigurationItemRelation_DisablingIssueRelationId");

            migrationBuilder.RenameIndex(
                name: "IX_ConfigurationItemRelation_RemovingIssueId",
                table: "ConfigurationItemRelation",
                newName: "IX_ConfigurationItemRelation_DisablingIssueId");

            // All three new columns are nullable, so existing rows get null and no default value
            // is needed. They are filled only for relations that get disabled later.
            migrationBuilder.AddColumn<string>(
                name: "DisabledBy",
                table: "ConfigurationItemRelation",
                type: "character varying(255)",
                maxLength: 255,
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "DisabledByUserId",
                table: "ConfigurationItemRelation",
                type: "uuid",
                nullable: true);

            // The column type timestamp without time zone stores no offset. Values are saved and
            // read back exactly as written, without time-zone conversion.
            migrationBuilder.AddColumn<DateTime>(
                name: "DisabledDate",
                table: "ConfigurationItemRelation",
                type: "timestamp without time zone",
                nullable: true);

            // The index on DisabledByUserId is created before its foreign key is added, matching
            // the pattern used for the other key columns.
            migrationBuilder.CreateIndex(
                name: "IX_ConfigurationItemRelation_DisabledByUserId",
                table: "ConfigurationItemRelation",
                column: "DisabledByUserId");

            migrationBuilder.AddForeignKey(
                name: "FK_ConfigurationItemRelation_IssueRelation_DisablingIssueRelat~",
                table: "ConfigurationItemRelation",
                column: "DisablingIssueRelationId",
                principalTable: "IssueRelation",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_ConfigurationItemRelation_Issue_DisablingIssueId",
                table: "ConfigurationItemRelation",
                column: "DisablingIssueId",
                principalTable: "Issue",
                principalColumn: "Id");

            // The key has no onDelete argument, so it gets the MigrationBuilder default
            // referential action. A user row that is still referenced here may therefore block
            // deletion.
            migrationBuilder.AddForeignKey(
                name: "FK_ConfigurationItemRelation_UserIdentity_DisabledByUserId",
                table: "ConfigurationItemRelation",
                column: "DisabledByUserId",
                principalTable: "UserIdentity",
                principalColumn: "Id");
        }

        /// <summary>
        /// Any values written to DisabledBy, DisabledByUserId or DisabledDate are lost when this
        /// runs, because those columns are dropped. The renamed columns keep their data.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_ConfigurationItemRelation_IssueRelation_DisablingIssueRelat~",
                table: "ConfigurationItemRelation");

            migrationBuilder.DropForeignKey(
                name: "FK_ConfigurationItemRelation_Issue_DisablingIssueId",
                table: "ConfigurationItemRelation");

            // This key must be dropped before the index and the DisabledByUserId column that it
            // depends on.
            migrationBuilder.DropForeignKey(
                name: "FK_ConfigurationItemRelation_UserIdentity_DisabledByUserId",
                table: "ConfigurationItemRelation");

            migrationBuilder.DropIndex(
                name: "IX_ConfigurationItemRelation_DisabledByUserId",
                table: "ConfigurationItemRelation");

            migrationBuilder.DropColumn(
                name: "DisabledBy",
                table: "ConfigurationItemRelation");

            migrationBuilder.DropColumn(
                name: "DisabledByUserId",
                table: "ConfigurationItemRelation");

            migrationBuilder.DropColumn(
                name: "DisabledDate",
                table: "ConfigurationItemRelation");

            // The columns are renamed back before the old key names are re-added below, because
            // AddForeignKey refers to the column by its restored name.
            migrationBuilder.RenameColumn(
                name: "DisablingIssueRelationId",
                table: "ConfigurationItemRelation",
                newName: "RemovingIssueRelationId");

            migrationBuilder.RenameColumn(
                name: "DisablingIssueId",
                table: "ConfigurationItemRelation",
                newName: "RemovingIssueId");

            migrationBuilder.RenameColumn(
                name: "Disabled",
                table: "ConfigurationItemRelation",
                newName: "IsRemoved");

            migrationBuilder.RenameIndex(
                name: "IX_ConfigurationItemRelation_DisablingIssueRelationId",
                table: "ConfigurationItemRelation",
                newName: "IX_ConfigurationItemRelation_RemovingIssueRelationId");

            migrationBuilder.RenameIndex(
                name: "IX_ConfigurationItemRelation_DisablingIssueId",
                table: "ConfigurationItemRelation",
                newName: "IX_ConfigurationItemRelation_RemovingIssueId");

            migrationBuilder.AddForeignKey(
                name: "FK_ConfigurationItemRelation_IssueRelation_RemovingIssueRelati~",
                table: "ConfigurationItemRelation",
                column: "RemovingIssueRelationId",
                principalTable: "IssueRelation",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_ConfigurationItemRelation_Issue_RemovingIssueId",
                table: "ConfigurationItemRelation",
                column: "RemovingIssueId",
                principalTable: "Issue",
                principalColumn: "Id");
        }
    }
}
