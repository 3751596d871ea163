/*
 * Adds creation tracking to the PersonAbsence table in PostgreSQL: an optional reference to the
 * creating user, with an index and a foreign key to UserIdentity, plus a required creation
 * timestamp. Down undoes these steps in reverse order.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260427100507_Add_createdInfo_To_PersonAbsence")]
    public partial class Add_createdInfo_To_PersonAbsence : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so rows that already exist need no creator and keep null here.
            migrationBuilder.AddColumn<Guid>(
                name: "CreatedByUserId",
                table: "PersonAbsence",
                type: "uuid",
                nullable: true);

            // Because the column is non-null, existing rows are filled with year 1, midnight, and
            // no time zone is stored with the value.
            migrationBuilder.AddColumn<DateTime>(
                name: "CreatedDate",
                table: "PersonAbsence",
                type: "timestamp without time zone",
                nullable: false,
                defaultValue: new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified));

            // Indexes the foreign-key column so lookups of absences by creating user can use it.
            migrationBuilder.CreateIndex(
                name: "IX_PersonAbsence_CreatedByUserId",
                table: "PersonAbsence",
                column: "CreatedByUserId");

            // Null values are not checked against UserIdentity.Id; only set ones must match a
            // user.
            migrationBuilder.AddForeignKey(
                name: "FK_PersonAbsence_UserIdentity_CreatedByUserId",
                table: "PersonAbsence",
                column: "CreatedByUserId",
                principalTable: "UserIdentity",
                principalColumn: "Id");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The foreign key is removed before the index and column it relies on, mirroring Up
            // backwards.
            migrationBuilder.DropForeignKey(
                name: "FK_PersonAbsence_UserIdentity_CreatedByUserId",
                table: "PersonAbsence");

            migrationBuilder.DropIndex(
                name: "IX_PersonAbsence_CreatedByUserId",
                table: "PersonAbsence");

            migrationBuilder.DropColumn(
                name: "CreatedByUserId",
                table: "PersonAbsence");

            // Dropping this column discards every recorded creation time.
            migrationBuilder.DropColumn(
                name: "CreatedDate",
                table: "PersonAbsence");
        }
    }
}
