/*
 * Changes the SQL Server schema so that each CRUContract row can record an optional publish time
 * and an optional publishing user from UserIdentity. Up adds both columns, then indexes the user
 * column and links it to UserIdentity with a foreign key. Down reverses these steps in the
 * opposite order.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260630105542_Add_CRUContractEF_PublishedInformation")]
    public partial class Add_CRUContractEF_PublishedInformation : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing contract rows get NULL here and no default value is needed.
            migrationBuilder.AddColumn<DateTime>(
                name: "PublishDate",
                table: "CRUContract",
                type: "datetime2",
                nullable: true);

            // Also nullable, so a row with no publisher needs no matching UserIdentity entry.
            migrationBuilder.AddColumn<Guid>(
                name: "PublishedByUserId",
                table: "CRUContract",
                type: "uniqueidentifier",
                nullable: true);

            // Indexes the foreign key column so that joins to UserIdentity can seek instead of
            // scanning the table.
            migrationBuilder.CreateIndex(
                name: "IX_CRUContract_PublishedByUserId",
                table: "CRUContract",
                column: "PublishedByUserId");

            migrationBuilder.AddForeignKey(
                name: "FK_CRUContract_UserIdentity_PublishedByUserId",
                table: "CRUContract",
                column: "PublishedByUserId",
                principalTable: "UserIdentity",
                principalColumn: "Id");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The constraint is dropped first because SQL Server refuses to drop a column that a
            // foreign key still references.
            migrationBuilder.DropForeignKey(
                name: "FK_CRUContract_UserIdentity_PublishedByUserId",
                table: "CRUContract");

            // The index also depends on PublishedByUserId, so it must be removed before that
            // column.
            migrationBuilder.DropIndex(
                name: "IX_CRUContract_PublishedByUserId",
                table: "CRUContract");

            migrationBuilder.DropColumn(
                name: "PublishDate",
                table: "CRUContract");

            migrationBuilder.DropColumn(
                name: "PublishedByUserId",
                table: "CRUContract");
        }
    }
}
