/*
 * Adds nine audit columns to both KnowledgeBaseCategory and KnowledgeBase, for who created,
 * updated and removed a row, their user id, and when. Up first adds the columns, then indexes each
 * user-id column, then links those columns to UserIdentity.Id with foreign keys. Down undoes this
 * in reverse order: it drops the foreign keys, then the indexes, then the columns. The steps must
 * keep this order because SQL Server will not drop a column that a constraint or index still uses.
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
    [Migration("20260724111519_Add_SoftDelete_To_Kb_And_KbCategory")]
    public partial class Add_SoftDelete_To_Kb_And_KbCategory : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The KnowledgeBaseCategory columns come first. The name columns are nullable
            // nvarchar(max), so rows that already exist get NULL and need no backfill. Because
            // nvarchar(max) cannot be an index key, these columns are not indexed below.
            migrationBuilder.AddColumn<string>(
                name: "CreatedBy",
                table: "KnowledgeBaseCategory",
                type: "nvarchar(max)",
                nullable: true);

            // The user-id column is nullable, so existing rows can hold NULL. The foreign key
            // added later then accepts them without needing any matching UserIdentity row.
            migrationBuilder.AddColumn<Guid>(
                name: "CreatedByUserId",
                table: "KnowledgeBaseCategory",
                type: "uniqueidentifier",
                nullable: true);

            // CreatedDate is NOT NULL, so SQL Server needs a value for rows that already exist.
            // They all receive DateTime(1,1,1), which is 0001-01-01 00:00:00, the lowest value
            // datetime2 accepts. Code that reads this column must expect that value on rows older
            // than this migration.
            migrationBuilder.AddColumn<DateTime>(
                name: "CreatedDate",
                table: "KnowledgeBaseCategory",
                type: "datetime2",
                nullable: false,
                defaultValue: new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified));

            // All three removal columns are nullable, so a row can carry no removal data at all.
            migrationBuilder.AddColumn<string>(
                name: "RemovedBy",
                table: "KnowledgeBaseCategory",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "RemovedByUserId",
                table: "KnowledgeBaseCategory",
                type: "uniqueidentifier",
                nullable: true);

            // Unlike CreatedDate and UpdatedDate, RemovedDate is nullable and is given no default,
            // so existing rows get NULL here instead of 0001-01-01.
            migrationBuilder.AddColumn<DateTime>(
                name: "RemovedDate",
                table: "KnowledgeBaseCategory",
                type: "datetime2",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "UpdatedBy",
                table: "KnowledgeBaseCategory",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "UpdatedByUserId",
                table: "KnowledgeBaseCategory",
                type: "uniqueidentifier",
                nullable: true);

            // UpdatedDate gets the same NOT NULL default as CreatedDate. On existing rows both
            // dates therefore start equal, at 0001-01-01, until something writes them.
            migrationBuilder.AddColumn<DateTime>(
                name: "UpdatedDate",
                table: "KnowledgeBaseCategory",
                type: "datetime2",
                nullable: false,
                defaultValue: new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified));

            // The same nine columns are repeated for KnowledgeBase, with the same types,
            // nullability and defaults. A change to one table's columns should be matched on the
            // other, and in Down as well.
            migrationBuilder.AddColumn<string>(
                name: "CreatedBy",
                table: "KnowledgeBase",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "CreatedByUserId",
                table: "KnowledgeBase",
                type: "uniqueidentifier",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "CreatedDate",
                table: "KnowledgeBase",
                type: "datetime2",
                nullable: false,
                defaultValue: new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified));

            migrationBuilder.AddColumn<string>(
                name: "RemovedBy",
                table: "KnowledgeBase",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "RemovedByUserId",
                table: "KnowledgeBase",
                type: "uniqueidentifier",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "RemovedDate",
                table: "KnowledgeBase",
                type: "datetime2",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "UpdatedBy",
                table: "KnowledgeBase",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "UpdatedByUserId",
                table: "KnowledgeBase",
                type: "uniqueidentifier",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "UpdatedDate",
                table: "KnowledgeBase",
                type: "datetime2",
                nullable: false,
                defaultValue: new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified));

            // The indexes are created only after all columns exist. There is one index for each of
            // the six user-id columns, and none on the name or date columns.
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

            // The foreign keys are added last, once columns and indexes are in place. NoAction
            // makes SQL Server reject deleting a UserIdentity row that any of these columns still
            // references, instead of cascading or setting NULL. Three keys from one table to the
            // same principal with Cascade or SetNull would form multiple cascade paths, which SQL
            // Server refuses.
            migrationBuilder.AddForeignKey(
                name: "FK_KnowledgeBase_UserIdentity_CreatedByUserId",
                table: "KnowledgeBase",
                column: "CreatedByUserId",
                principalTable: "UserIdentity",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_KnowledgeBase_UserIdentity_RemovedByUserId",
                table: "KnowledgeBase",
                column: "RemovedByUserId",
                principalTable: "UserIdentity",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_KnowledgeBase_UserIdentity_UpdatedByUserId",
                table: "KnowledgeBase",
                column: "UpdatedByUserId",
                principalTable: "UserIdentity",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            // The same three keys are added for KnowledgeBaseCategory, each also NoAction, so
            // deleting a user referenced from either table fails.
            migrationBuilder.AddForeignKey(
                name: "FK_KnowledgeBaseCategory_UserIdentity_CreatedByUserId",
                table: "KnowledgeBaseCategory",
                column: "CreatedByUserId",
                principalTable: "UserIdentity",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_KnowledgeBaseCategory_UserIdentity_RemovedByUserId",
                table: "KnowledgeBaseCategory",
                column: "RemovedByUserId",
                principalTable: "UserIdentity",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_KnowledgeBaseCategory_UserIdentity_UpdatedByUserId",
                table: "KnowledgeBaseCategory",
                column: "UpdatedByUserId",
                principalTable: "UserIdentity",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down starts with the foreign keys. A column that still has a constraint on it cannot
            // be dropped, so the DropColumn calls below would fail if these came later.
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

            // The indexes are dropped before the columns, because SQL Server refuses to drop a
            // column that an index depends on. Each name must match the one used by CreateIndex in
            // Up exactly.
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

            // The columns are dropped last. Any audit values written after Up ran are discarded
            // and cannot be recovered by running Up again, which would refill the NOT NULL dates
            // with 0001-01-01.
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

            // The KnowledgeBase columns are dropped after those of KnowledgeBaseCategory. The
            // order between the two tables does not matter, because none of the objects this
            // migration creates link one table to the other.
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

            // This is the last step. Down drops exactly the nine columns, six indexes and six
            // foreign keys that Up added, so both tables end with only the columns that Up did not
            // touch.
            migrationBuilder.DropColumn(
                name: "UpdatedDate",
                table: "KnowledgeBase");
        }
    }
}
