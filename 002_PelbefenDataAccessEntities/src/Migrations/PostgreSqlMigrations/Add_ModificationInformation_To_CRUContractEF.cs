/*
 * Adds four nullable audit columns to the PostgreSQL CRUContract table: two user ids that
 * reference UserIdentity.Id and two timestamps, with an index on each user id column. Up creates
 * the columns before the indexes and foreign keys that depend on them. Down removes the foreign
 * keys, then the indexes, then the columns, which is that dependency order reversed. The DbContext
 * attribute binds the migration to PostgreSQLEntityContext, and the Migration attribute's id
 * places it in order among that context's migrations.
 */
using System;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Entities;
using Pelbefen.DataAccess.Entities.Models;
#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260629123411_Add_ModificationInformation_To_CRUContractEF")]
    /// <inheritdoc />
    public partial class Add_ModificationInformation_To_CRUContractEF : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so rows that already exist are left empty and no default value is needed
            // when the column is added; uuid is the PostgreSQL column type for a Guid.
            migrationBuilder.AddColumn<Guid>(
                name: "CreatedByUserId",
                table: "CRUContract",
                type: "uuid",
                nullable: true);

            // "timestamp without time zone" stores no offset, so every writer must agree on which
            // zone the DateTime values are in.
            migrationBuilder.AddColumn<DateTime>(
                name: "CreatedDate",
                table: "CRUContract",
                type: "timestamp without time zone",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "UpdatedByUserId",
                table: "CRUContract",
                type: "uuid",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "UpdatedDate",
                table: "CRUContract",
                type: "timestamp without time zone",
                nullable: true);

            // Speeds up finding contracts by creating user and checking the foreign key below when
            // UserIdentity rows change.
            migrationBuilder.CreateIndex(
                name: "IX_CRUContract_CreatedByUserId",
                table: "CRUContract",
                column: "CreatedByUserId");

            migrationBuilder.CreateIndex(
                name: "IX_CRUContract_UpdatedByUserId",
                table: "CRUContract",
                column: "UpdatedByUserId");

            // NoAction makes deleting a UserIdentity row that is still referenced here fail,
            // rather than cascading the delete or clearing the column.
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
            // The constraints go first, before the indexes and columns they rely on, so Down
            // mirrors Up in reverse.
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

            // Dropping the columns discards any audit values recorded since Up ran.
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
