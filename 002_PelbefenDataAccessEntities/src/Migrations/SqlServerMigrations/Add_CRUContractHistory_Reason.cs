/*
 * Entity Framework Core migration for SQL Server that adds three columns to the CRUContractHistory
 * table: a nullable CreatedByUserId tied to UserIdentity.Id by a foreign key and an index, a
 * required CreatedDate, and a nullable Reason text. Down undoes Up in reverse order, removing the
 * foreign key first and the columns last.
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
    [Migration("20260626104155_Add_CRUContractHistory_Reason")]
    public partial class Add_CRUContractHistory_Reason : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so rows that already exist stay valid with no creator recorded.
            migrationBuilder.AddColumn<Guid>(
                name: "CreatedByUserId",
                table: "CRUContractHistory",
                type: "uniqueidentifier",
                nullable: true);

            // Because the column is required, every existing row receives DateTime.MinValue;
            // datetime2 can hold that value.
            migrationBuilder.AddColumn<DateTime>(
                name: "CreatedDate",
                table: "CRUContractHistory",
                type: "datetime2",
                nullable: false,
                defaultValue: new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified));

            migrationBuilder.AddColumn<string>(
                name: "Reason",
                table: "CRUContractHistory",
                type: "nvarchar(max)",
                nullable: true);

            // Indexes the new foreign key column so lookups and joins by creator don't scan the
            // table.
            migrationBuilder.CreateIndex(
                name: "IX_CRUContractHistory_CreatedByUserId",
                table: "CRUContractHistory",
                column: "CreatedByUserId");

            migrationBuilder.AddForeignKey(
                name: "FK_CRUContractHistory_UserIdentity_CreatedByUserId",
                table: "CRUContractHistory",
                column: "CreatedByUserId",
                principalTable: "UserIdentity",
                principalColumn: "Id");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The constraint goes before its column, since SQL Server won't drop a column that a
            // foreign key still references.
            migrationBuilder.DropForeignKey(
                name: "FK_CRUContractHistory_UserIdentity_CreatedByUserId",
                table: "CRUContractHistory");

            migrationBuilder.DropIndex(
                name: "IX_CRUContractHistory_CreatedByUserId",
                table: "CRUContractHistory");

            // Dropping these columns loses their stored values; a later Up does not restore them.
            migrationBuilder.DropColumn(
                name: "CreatedByUserId",
                table: "CRUContractHistory");

            migrationBuilder.DropColumn(
                name: "CreatedDate",
                table: "CRUContractHistory");

            migrationBuilder.DropColumn(
                name: "Reason",
                table: "CRUContractHistory");
        }
    }
}
