/*
 * Adds an optional link from IssueRelation rows to a UserGroup row in the PostgreSQL schema, and
 * can remove it again. Up adds a nullable uuid column, indexes it, then ties it to UserGroup.Id by
 * foreign key; Down undoes these steps in reverse.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260921062826_Add_UserGroup_To_IssueRelation")]
    public partial class Add_UserGroup_To_IssueRelation : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable lets existing rows keep a null value, so no default is needed.
            migrationBuilder.AddColumn<Guid>(
                name: "UserGroupId",
                table: "IssueRelation",
                type: "uuid",
                nullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_IssueRelation_UserGroupId",
                table: "IssueRelation",
                column: "UserGroupId");

            // NoAction makes the database reject deleting a UserGroup that an IssueRelation row
            // still references, instead of cascading or nulling.
            migrationBuilder.AddForeignKey(
                name: "FK_IssueRelation_UserGroup_UserGroupId",
                table: "IssueRelation",
                column: "UserGroupId",
                principalTable: "UserGroup",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Key and index go first so nothing still refers to the column when it is dropped.
            migrationBuilder.DropForeignKey(
                name: "FK_IssueRelation_UserGroup_UserGroupId",
                table: "IssueRelation");

            migrationBuilder.DropIndex(
                name: "IX_IssueRelation_UserGroupId",
                table: "IssueRelation");

            migrationBuilder.DropColumn(
                name: "UserGroupId",
                table: "IssueRelation");
        }
    }
}
