/*
 * Adds audit fields to the CRUContract table: two nullable user ids that reference
 * UserIdentity.Id, and two nullable timestamps. Each user id gets its own index and foreign key.
 * Up creates the columns before the indexes and keys that refer to them. Down undoes the same
 * steps in reverse: keys first, then indexes, then columns, since SQL Server will not drop a
 * column that an index or constraint still uses.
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
    [Migration("20260629122931_Add_ModificationInformation_To_CRUContractEF")]
    public partial class Add_ModificationInformation_To_CRUContractEF : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The new columns are nullable, so existing contract rows just hold NULL. A non-null
            // column added to a populated table would need a default value.
            migrationBuilder.AddColumn<Guid>(
                name: "CreatedByUserId",
                table: "CRUContract",
                type: "uniqueidentifier",
                nullable: true);

            // The datetime2 type stores no offset, so the timestamps carry no time zone of their
            // own.
            migrationBuilder.AddColumn<DateTime>(
                name: "CreatedDate",
                table: "CRUContract",
                type: "datetime2",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "UpdatedByUserId",
                table: "CRUContract",
                type: "uniqueidentifier",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "UpdatedDate",
                table: "CRUContract",
                type: "datetime2",
                nullable: true);

            // These indexes cover the foreign key columns, which helps joins to UserIdentity and
            // the reference check made when a user row is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_CRUContract_CreatedByUserId",
                table: "CRUContract",
                column: "CreatedByUserId");

            migrationBuilder.CreateIndex(
                name: "IX_CRUContract_UpdatedByUserId",
                table: "CRUContract",
                column: "UpdatedByUserId");

            // With NoAction, deleting a UserIdentity row that a contract still references fails.
            // The contract column is neither cleared nor deleted.
            migrationBuilder.AddForeignKey(
                name: "FK_CRUContract_UserIdentity_CreatedByUserId",
                table: "CRUContract",
                column: "CreatedByUserId",
                principalTable: "UserIdentity",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            migrationBuilder.AddForeignKey(
                name: "FK_CRUContract_UserIdentity_UpdatedByUserId",
                table: "CRUContract",
                column: "UpdatedByUserId",
                principalTable: "UserIdentity",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Both keys are removed before their indexes and columns.
            migrationBuilder.DropForeignKey(
                name: "FK_CRUContract_UserIdentity_CreatedByUserId",
                table: "CRUContract");

            migrationBuilder.DropForeignKey(
                name: "FK_CRUContract_UserIdentity_UpdatedByUserId",
                table: "CRUContract");

            migrationBuilder.DropIndex(
                name: "IX_CRUContract_CreatedByUserId",
                table: "CRUContract");

            migrationBuilder.DropIndex(
                name: "IX_CRUContract_UpdatedByUserId",
                table: "CRUContract");

            // Dropping these columns discards any audit values already stored, so rolling back
            // cannot be reversed without data loss.
            migrationBuilder.DropColumn(
                name: "CreatedByUserId",
                table: "CRUContract");

            migrationBuilder.DropColumn(
                name: "CreatedDate",
                table: "CRUContract");

            migrationBuilder.DropColumn(
                name: "UpdatedByUserId",
                table: "CRUContract");

            migrationBuilder.DropColumn(
                name: "UpdatedDate",
                table: "CRUContract");
        }
    }
}
