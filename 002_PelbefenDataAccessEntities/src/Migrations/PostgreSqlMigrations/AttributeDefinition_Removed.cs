/*
 * Adds two nullable columns, RemovedByUserId and RemovedDate, to the PostgreSQL
 * AttributeDefinition table, indexes the user id and ties it by foreign key to UserIdentity.Id.
 * Down undoes these steps in reverse order.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260227131832_AttributeDefinition_Removed")]
    public partial class AttributeDefinition_Removed : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing rows stay valid with no value.
            migrationBuilder.AddColumn<Guid>(
                name: "RemovedByUserId",
                table: "AttributeDefinition",
                type: "uuid",
                nullable: true);

            // The timestamp keeps no time zone or offset.
            migrationBuilder.AddColumn<DateTime>(
                name: "RemovedDate",
                table: "AttributeDefinition",
                type: "timestamp without time zone",
                nullable: true);

            // The index serves lookups and joins on the new foreign key column.
            migrationBuilder.CreateIndex(
                name: "IX_AttributeDefinition_RemovedByUserId",
                table: "AttributeDefinition",
                column: "RemovedByUserId");

            // No onDelete is given, so EF Core's default NoAction applies.
            migrationBuilder.AddForeignKey(
                name: "FK_AttributeDefinition_UserIdentity_RemovedByUserId",
                table: "AttributeDefinition",
                column: "RemovedByUserId",
                principalTable: "UserIdentity",
                principalColumn: "Id");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The constraint goes first because it depends on the column dropped below.
            migrationBuilder.DropForeignKey(
                name: "FK_AttributeDefinition_UserIdentity_RemovedByUserId",
                table: "AttributeDefinition");

            migrationBuilder.DropIndex(
                name: "IX_AttributeDefinition_RemovedByUserId",
                table: "AttributeDefinition");

            // Any recorded removal data in these columns is lost.
            migrationBuilder.DropColumn(
                name: "RemovedByUserId",
                table: "AttributeDefinition");

            migrationBuilder.DropColumn(
                name: "RemovedDate",
                table: "AttributeDefinition");
        }
    }
}
