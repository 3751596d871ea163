using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260427100318_Add_createdInfo_To_PersonAbsence")]
    public partial class Add_createdInfo_To_PersonAbsence : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<Guid>(
                name: "CreatedByUserId",
                table: "PersonAbsence",
                type: "uniqueidentifier",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "CreatedDate",
                table: "PersonAbsence",
                type: "datetime2",
                nullable: false,
                defaultValue: new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified));

            migrationBuilder.CreateIndex(
                name: "IX_PersonAbsence_CreatedByUserId",
                table: "PersonAbsence",
                column: "CreatedByUserId");
            migrationBuilder.AddForeignKey(
                name: "FK_PersonAbsence_UserIdentity_CreatedByUserId",
                table: "PersonAbsence",
                column: "CreatedByUserId",
                principalTable: "UserIdentity",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_PersonAbsence_UserIdentity_CreatedByUserId",
                table: "PersonAbsence");

            migrationBuilder.DropIndex(
                name: "IX_PersonAbsence_CreatedByUserId",
                table: "PersonAbsence");

            migrationBuilder.DropColumn(
                name: "CreatedByUserId",
                table: "PersonAbsence");

            migrationBuilder.DropColumn(
                name: "CreatedDate",
                table: "PersonAbsence");
        }
    }
}
