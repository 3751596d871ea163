/*
 * Adds audit and soft-delete columns to the KnowledgeBase and KnowledgeBaseCategory tables in
 * PostgreSQL, and removes them again on rollback. Up gives each table the same nine columns in
 * three groups (created, updated, removed). Each group has a free-text name, a nullable uuid user
 * reference and a timestamp. Up then indexes the six uuid columns and links each of them by
 * foreign key to UserIdentity.Id. Down undoes this in layers: foreign keys first, then indexes,
 * then columns, and it finds each index and constraint by the name Up gave it.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;
namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations;

/// <inheritdoc />
[DbContext(typeof(PostgreSQLEntityContext))]
[Migration("20260724111737_Add_SoftDelete_To_Kb_And_KbCategory")]
public partial class Add_SoftDelete_To_Kb_And_KbCategory : Migration
{
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // The name columns are nullable text with no default, so rows already in the table get
        // NULL; nothing in this migration ties a name column to its matching uuid column, so the
        // two can disagree.
        migrationBuilder.AddColumn<string>(
            name: "CreatedBy",
            table: "KnowledgeBaseCategory",
            type: "text",
            nullable: true);

        // Nullable, so existing rows get NULL. This lets the foreign key added further down be
        // created without backfilling, because PostgreSQL does not check NULL references.
        migrationBuilder.AddColumn<Guid>(
            name: "CreatedByUserId",
            table: "KnowledgeBaseCategory",
            type: "uuid",
            nullable: true);

        // Non-nullable with a default, so PostgreSQL fills every existing category row with
        // 0001-01-01 00:00:00, the DateTime minimum; a row holding that value may predate this
        // migration rather than record a real time. Unspecified kind fits "timestamp without time
        // zone", which stores no offset.
        migrationBuilder.AddColumn<DateTime>(
            name: "CreatedDate",
            table: "KnowledgeBaseCategory",
            type: "timestamp without time zone",
            nullable: false,
            defaultValue: new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified));

        migrationBuilder.AddColumn<string>(
            name: "RemovedBy",
            table: "KnowledgeBaseCategory",
            type: "text",
            nullable: true);

        migrationBuilder.AddColumn<Guid>(
            name: "RemovedByUserId",
            table: "KnowledgeBaseCategory",
            type: "uuid",
            nullable: true);

        // Unlike CreatedDate and UpdatedDate, RemovedDate is nullable with no default, so every
        // existing row starts with all three Removed columns NULL.
        migrationBuilder.AddColumn<DateTime>(
            name: "RemovedDate",
            table: "KnowledgeBaseCategory",
            type: "timestamp without time zone",
            nullable: true);

        migrationBuilder.AddColumn<string>(
            name: "UpdatedBy",
            table: "KnowledgeBaseCategory",
            type: "text",
            nullable: true);

        migrationBuilder.AddColumn<Guid>(
            name: "UpdatedByUserId",
            table: "KnowledgeBaseCategory",
            type: "uuid",
            nullable: true);

        // Same default as CreatedDate, so on an existing row both dates read 0001-01-01 until
        // application code writes them.
        migrationBuilder.AddColumn<DateTime>(
            name: "UpdatedDate",
            table: "KnowledgeBaseCategory",
            type: "timestamp without time zone",
            nullable: false,
            defaultValue: new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified));

        // From here the same nine columns, with the same types, nullability and defaults, are
        // added to KnowledgeBase, so both tables end up with identical audit shapes.
        migrationBuilder.AddColumn<string>(
            name: "CreatedBy",
            table: "KnowledgeBase",
            type: "text",
            nullable: true);

        migrationBuilder.AddColumn<Guid>(
            name: "CreatedByUserId",
            table: "KnowledgeBase",
            type: "uuid",
            nullable: true);

        migrationBuilder.AddColumn<DateTime>(
            name: "CreatedDate",
            table: "KnowledgeBase",
            type: "timestamp without time zone",
            nullable: false,
            defaultValue: new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified));

        migrationBuilder.AddColumn<string>(
            name: "RemovedBy",
            table: "KnowledgeBase",
            type: "text",
            nullable: true);

        migrationBuilder.AddColumn<Guid>(
            name: "RemovedByUserId",
            table: "KnowledgeBase",
            type: "uuid",
            nullable: true);

        migrationBuilder.AddColumn<DateTime>(
            name: "RemovedDate",
            table: "KnowledgeBase",
            type: "timestamp without time zone",
            nullable: true);

        migrationBuilder.AddColumn<string>(
            name: "UpdatedBy",
            table: "KnowledgeBase",
            type: "text",
            nullable: true);

        migrationBuilder.AddColumn<Guid>(
            name: "UpdatedByUserId",
            table: "KnowledgeBase",
            type: "uuid",
            nullable: true);

        migrationBuilder.AddColumn<DateTime>(
            name: "UpdatedDate",
            table: "KnowledgeBase",
            type: "timestamp without time zone",
            nullable: false,
            defaultValue: new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified));

        // PostgreSQL does not index the referencing side of a foreign key on its own, so these six
        // indexes are created explicitly. They serve lookups by user and the reference checks run
        // when a UserIdentity row is deleted or its Id changes.
        migrationBuilder.CreateIndex(
            name: "IX_KnowledgeBaseCategory_CreatedByUserId",
            table: "KnowledgeBaseCategory",
            column: "CreatedByUserId");

        migrationBuilder.CreateIndex(
            name: "IX_KnowledgeBaseCategory_RemovedByUserId",
            table: "KnowledgeBaseCategory",
            column: "RemovedByUserId");

        migrationBuilder.CreateIndex(
            name: "IX_KnowledgeBaseCategory_UpdatedByUserId",
            table: "KnowledgeBaseCategory",
            column: "UpdatedByUserId");

        migrationBuilder.CreateIndex(
            name: "IX_KnowledgeBase_CreatedByUserId",
            table: "KnowledgeBase",
            column: "CreatedByUserId");

        migrationBuilder.CreateIndex(
            name: "IX_KnowledgeBase_RemovedByUserId",
            table: "KnowledgeBase",
            column: "RemovedByUserId");

        migrationBuilder.CreateIndex(
            name: "IX_KnowledgeBase_UpdatedByUserId",
            table: "KnowledgeBase",
            column: "UpdatedByUserId");

        // No onDelete is passed, so EF Core's default ReferentialAction.NoAction applies: deleting
        // a UserIdentity row still referenced by any of these six columns is rejected rather than
        // nulling the column or cascading.
        migrationBuilder.AddForeignKey(
            name: "FK_KnowledgeBase_UserIdentity_CreatedByUserId",
            table: "KnowledgeBase",
            column: "CreatedByUserId",
            principalTable: "UserIdentity",
            principalColumn: "Id");

        migrationBuilder.AddForeignKey(
            name: "FK_KnowledgeBase_UserIdentity_RemovedByUserId",
            table: "KnowledgeBase",
            column: "RemovedByUserId",
            principalTable: "UserIdentity",
            principalColumn: "Id");

        migrationBuilder.AddForeignKey(
            name: "FK_KnowledgeBase_UserIdentity_UpdatedByUserId",
            table: "KnowledgeBase",
            column: "UpdatedByUserId",
            principalTable: "UserIdentity",
            principalColumn: "Id");

        migrationBuilder.AddForeignKey(
            name: "FK_KnowledgeBaseCategory_UserIdentity_CreatedByUserId",
            table: "KnowledgeBaseCategory",
            column: "CreatedByUserId",
            principalTable: "UserIdentity",
            principalColumn: "Id");

        migrationBuilder.AddForeignKey(
            name: "FK_KnowledgeBaseCategory_UserIdentity_RemovedByUserId",
            table: "KnowledgeBaseCategory",
            column: "RemovedByUserId",
            principalTable: "UserIdentity",
            principalColumn: "Id");

        // Last constraint of Up; all six keys point at UserIdentity.Id, which must already exist
        // as a key column when this migration runs.
        migrationBuilder.AddForeignKey(
            name: "FK_KnowledgeBaseCategory_UserIdentity_UpdatedByUserId",
            table: "KnowledgeBaseCategory",
            column: "UpdatedByUserId",
            principalTable: "UserIdentity",
            principalColumn: "Id");
    }

    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // Down starts with the constraints so they are gone before the indexes and columns they
        // cover are dropped, reversing the layer order of Up.
        migrationBuilder.DropForeignKey(
            name: "FK_KnowledgeBase_UserIdentity_CreatedByUserId",
            table: "KnowledgeBase");

        migrationBuilder.DropForeignKey(
            name: "FK_KnowledgeBase_UserIdentity_RemovedByUserId",
            table: "KnowledgeBase");

        migrationBuilder.DropForeignKey(
            name: "FK_KnowledgeBase_UserIdentity_UpdatedByUserId",
            table: "KnowledgeBase");

        migrationBuilder.DropForeignKey(
            name: "FK_KnowledgeBaseCategory_UserIdentity_CreatedByUserId",
            table: "KnowledgeBaseCategory");

        migrationBuilder.DropForeignKey(
            name: "FK_KnowledgeBaseCategory_UserIdentity_RemovedByUserId",
            table: "KnowledgeBaseCategory");

        migrationBuilder.DropForeignKey(
            name: "FK_KnowledgeBaseCategory_UserIdentity_UpdatedByUserId",
            table: "KnowledgeBaseCategory");

        // Each name here must match an index created in Up, or the DROP INDEX fails and the
        // rollback stops.
        migrationBuilder.DropIndex(
            name: "IX_KnowledgeBaseCategory_CreatedByUserId",
            table: "KnowledgeBaseCategory");

        migrationBuilder.DropIndex(
            name: "IX_KnowledgeBaseCategory_RemovedByUserId",
            table: "KnowledgeBaseCategory");

        migrationBuilder.DropIndex(
            name: "IX_KnowledgeBaseCategory_UpdatedByUserId",
            table: "KnowledgeBaseCategory");

        migrationBuilder.DropIndex(
            name: "IX_KnowledgeBase_CreatedByUserId",
            table: "KnowledgeBase");

        migrationBuilder.DropIndex(
            name: "IX_KnowledgeBase_RemovedByUserId",
            table: "KnowledgeBase");

        migrationBuilder.DropIndex(
            name: "IX_KnowledgeBase_UpdatedByUserId",
            table: "KnowledgeBase");

        // Dropping columns discards their data: any audit names, user references and dates
        // recorded since Up ran are lost. If Up is applied again afterwards, the two non-nullable
        // date columns are refilled with the 0001-01-01 default.
        migrationBuilder.DropColumn(
            name: "CreatedBy",
            table: "KnowledgeBaseCategory");

        migrationBuilder.DropColumn(
            name: "CreatedByUserId",
            table: "KnowledgeBaseCategory");

        migrationBuilder.DropColumn(
            name: "CreatedDate",
            table: "KnowledgeBaseCategory");

        migrationBuilder.DropColumn(
            name: "RemovedBy",
            table: "KnowledgeBaseCategory");

        migrationBuilder.DropColumn(
            name: "RemovedByUserId",
            table: "KnowledgeBaseCategory");

        migrationBuilder.DropColumn(
            name: "RemovedDate",
            table: "KnowledgeBaseCategory");

        migrationBuilder.DropColumn(
            name: "UpdatedBy",
            table: "KnowledgeBaseCategory");

        migrationBuilder.DropColumn(
            name: "UpdatedByUserId",
            table: "KnowledgeBaseCategory");

        migrationBuilder.DropColumn(
            name: "UpdatedDate",
            table: "KnowledgeBaseCategory");

        // The KnowledgeBase columns are dropped in the same order as the category ones, after
        // their foreign keys and indexes are already gone.
        migrationBuilder.DropColumn(
            name: "CreatedBy",
            table: "KnowledgeBase");

        migrationBuilder.DropColumn(
            name: "CreatedByUserId",
            table: "KnowledgeBase");

        migrationBuilder.DropColumn(
            name: "CreatedDate",
            table: "KnowledgeBase");

        migrationBuilder.DropColumn(
            name: "RemovedBy",
            table: "KnowledgeBase");

        migrationBuilder.DropColumn(
            name: "RemovedByUserId",
            table: "KnowledgeBase");

        migrationBuilder.DropColumn(
            name: "RemovedDate",
            table: "KnowledgeBase");

        migrationBuilder.DropColumn(
            name: "UpdatedBy",
            table: "KnowledgeBase");

        migrationBuilder.DropColumn(
            name: "UpdatedByUserId",
            table: "KnowledgeBase");

        // Last step of Down; after it both tables are back to the columns they had before Up, and
        // none of the audit or soft-delete data is preserved.
        migrationBuilder.DropColumn(
            name: "UpdatedDate",
            table: "KnowledgeBase");
    }
}
