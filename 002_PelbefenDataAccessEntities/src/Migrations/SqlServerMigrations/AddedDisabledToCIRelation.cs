/*
 * Migration that moves the ConfigurationItemRelation table from "removing" column names to
 * "disabling" ones and adds audit columns recording who disabled a relation and when. Up drops the
 * two foreign keys on the old issue columns, renames three columns and two indexes, adds three
 * nullable columns with an index, then creates three foreign keys: the two issue links again under
 * names that match the renamed columns, plus a new one to UserIdentity. Down undoes these steps in
 * reverse order. The attributes bind the migration to the SQL Server context and give the id EF
 * Core records once it is applied.
 */
#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [global::Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(global::Pelbefen.DataAccess.Entities.Models.MSSQLEntityContext))]
    [global::Microsoft.EntityFrameworkCore.Migrations.Migration("20260225113556_AddedDisabledToCIRelation")]
    public partial class AddedDisabledToCIRelation : global::Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        /// <inheritdoc />
        protected override void Up(global::Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
            // Both foreign keys carry the old column names in their constraint names, so they are
            // dropped here and re-added after the renames under names that follow the new columns.
            migrationBuilder.DropForeignKey(
                name: "FK_ConfigurationItemRelation_IssueRelation_RemovingIssueRelationId",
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

            // A rename keeps the stored values, so rows whose flag was set under IsRemoved keep it
            // under Disabled without any data copy.
            migrationBuilder.RenameColumn(
                name: "IsRemoved",
                table: "ConfigurationItemRelation",
                newName: "Disabled");

            // Only the index names change; the indexes stay on the same columns, which are now
            // renamed.
            migrationBuilder.RenameIndex(
                name: "IX_ConfigurationItemRelation_RemovingIssueRelationId",
                table: "ConfigurationItemRelation",
                newName: "IX_ConfigurationItemRelation_DisablingIssueRelationId");

            migrationBuilder.RenameIndex(
                name: "IX_ConfigurationItemRelation_RemovingIssueId",
                table: "ConfigurationItemRelation",
                newName: "IX_ConfigurationItemRelation_DisablingIssueId");

            // All three new columns are nullable and have no default, so existing rows get NULL
            // for who disabled them and when. The nvarchar(255) type and maxLength 255 give the
            // same limit.
            migrationBuilder.AddColumn<string>(
                name: "DisabledBy",
                table: "ConfigurationItemRelation",
                type: "nvarchar(255)",
                maxLength: 255,
                nullable: true);

            migrationBuilder.AddColumn<global::System.Guid>(
                name: "DisabledByUserId",
                table: "ConfigurationItemRelation",
                type: "uniqueidentifier",
                nullable: true);

            migrationBuilder.AddColumn<global::System.DateTime>(
                name: "DisabledDate",
                table: "ConfigurationItemRelation",
                type: "datetime2",
                nullable: true);

            // The index on the new user column is created before its foreign key below, matching
            // how the other two foreign key columns already have their own indexes.
            migrationBuilder.CreateIndex(
                name: "IX_ConfigurationItemRelation_DisabledByUserId",
                table: "ConfigurationItemRelation",
                column: "DisabledByUserId");

            // No onDelete is given, so EF Core's default of no referential action applies:
            // deleting a referenced IssueRelation, Issue or UserIdentity row fails while a
            // relation still points to it.
            migrationBuilder.AddForeignKey(
                name: "FK_ConfigurationItemRelation_IssueRelation_DisablingIssueRelationId",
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

            // Adds a link that did not exist before, from the user who disabled a relation to
            // UserIdentity; rows with NULL in DisabledByUserId are not checked.
            migrationBuilder.AddForeignKey(
                name: "FK_ConfigurationItemRelation_UserIdentity_DisabledByUserId",
                table: "ConfigurationItemRelation",
                column: "DisabledByUserId",
                principalTable: "UserIdentity",
                principalColumn: "Id");
        }

        /// <inheritdoc />
        protected override void Down(global::Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
            // Constraints are removed first because SQL Server will not drop a column that a
            // foreign key still references.
            migrationBuilder.DropForeignKey(
                name: "FK_ConfigurationItemRelation_IssueRelation_DisablingIssueRelationId",
                table: "ConfigurationItemRelation");

            migrationBuilder.DropForeignKey(
                name: "FK_ConfigurationItemRelation_Issue_DisablingIssueId",
                table: "ConfigurationItemRelation");

            migrationBuilder.DropForeignKey(
                name: "FK_ConfigurationItemRelation_UserIdentity_DisabledByUserId",
                table: "ConfigurationItemRelation");

            migrationBuilder.DropIndex(
                name: "IX_ConfigurationItemRelation_DisabledByUserId",
                table: "ConfigurationItemRelation");

            // Dropping these three columns discards any user and date values recorded since Up
            // ran. Only the disabled flag and the issue links survive, through the renames below.
            migrationBuilder.DropColumn(
                name: "DisabledBy",
                table: "ConfigurationItemRelation");

            migrationBuilder.DropColumn(
                name: "DisabledByUserId",
                table: "ConfigurationItemRelation");

            migrationBuilder.DropColumn(
                name: "DisabledDate",
                table: "ConfigurationItemRelation");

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

            // The original foreign keys are rebuilt only after the columns and indexes carry their
            // old names again, so the schema returns to its state before Up.
            migrationBuilder.AddForeignKey(
                name: "FK_ConfigurationItemRelation_IssueRelation_RemovingIssueRelationId",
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
