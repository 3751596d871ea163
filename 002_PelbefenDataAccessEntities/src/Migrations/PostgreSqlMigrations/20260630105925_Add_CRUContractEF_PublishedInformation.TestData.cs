/*
 * Adds optional publishing details to CRUContract rows, a publish timestamp and a link to the
 * publishing user in UserIdentity; Down removes the same objects in reverse order of dependency.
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
    [Migration("20260630105925_Add_CRUContractEF_PublishedInformation")]
    public partial class Add_CRUContractEF_PublishedInformation : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing contract rows get null and no default value is needed; this
            // timestamp type stores no time zone offset.
            migrationBuilder.AddColumn<DateTime>(
                name: "PublishDate",
                table: "CRUContract",
                type: "timestamp without time zone",
                nullable: true);

            // A null value records no publisher; once the key below exists, a non-null value must
            // match a UserIdentity Id.
            migrationBuilder.AddColumn<Guid>(
                name: "PublishedByUserId",
                table: "CRUContract",
                type: "uuid",
                nullable: true);

            // Indexes the new user reference that the foreign key below points at.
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
            // The constraint is dropped first because it depends on the index and column removed
            // after it.
            migrationBuilder.DropForeignKey(
                name: "FK_CRUContract_UserIdentity_PublishedByUserId",
                table: "CRUContract");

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
