/*
 * Applies an Entity Framework Core migration to the SQL Server context, linking IssueRelation rows
 * to an optional UserGroup. Up adds a nullable UserGroupId column, then indexes it, then
 * constrains it to UserGroup.Id. Down undoes these steps in reverse order so that nothing being
 * dropped is still referenced.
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
    [Migration("20260921062316_Add_UserGroup_To_IssueRelation")]
    public partial class Add_UserGroup_To_IssueRelation : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing IssueRelation rows stay valid and hold NULL until a group is
            // assigned.
            migrationBuilder.AddColumn<Guid>(
                name: "UserGroupId",
                table: "IssueRelation",
                type: "uniqueidentifier",
                nullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_IssueRelation_UserGroupId",
                table: "IssueRelation",
                column: "UserGroupId");

            // Each non-null UserGroupId must match an existing UserGroup Id.
            migrationBuilder.AddForeignKey(
                name: "FK_IssueRelation_UserGroup_UserGroupId",
                table: "IssueRelation",
                column: "UserGroupId",
                principalTable: "UserGroup",
                principalColumn: "Id");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The constraint goes first because it depends on the column dropped below.
            migrationBuilder.DropForeignKey(
                name: "FK_IssueRelation_UserGroup_UserGroupId",
                table: "IssueRelation");

            migrationBuilder.DropIndex(
                name: "IX_IssueRelation_UserGroupId",
                table: "IssueRelation");

            // Dropping the column discards every stored group link.
            migrationBuilder.DropColumn(
                name: "UserGroupId",
                table: "IssueRelation");
        }
    }
}
