#pragma warning disable IDE0065
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260625114852_Add_CRUContractHRemoveInformation")]
    public partial class Add_CRUContractHRemoveInformation : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<Guid>(
                name: "CRUContractId",
                table: "CRUContractHistory",
                type: "uuid",
                nullable: false,
                defaultValue: new Guid("00000000-0000-0000-0000-000000000000"));

            migrationBuilder.AddColumn<Guid>(
                name: "RemovedByUserId",
                table: "CRUContract",
                type: "uuid",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "RemovedDate",
                table: "CRUContract",
                type: "timestamp without time zone",
                nullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_CRUContractHistory_CRUContractId",
                table: "CRUContractHistory",
                column: "CRUContractId");

            migrationBuilder.CreateIndex(
                name: "IX_CRUContract_RemovedByUserId",
                table: "CRUContract",
                column: "RemovedByUserId");

            migrationBuilder.AddForeignKey(
                name: "FK_CRUContract_UserIdentity_RemovedByUserId",
                table: "CRUContract",
                column: "RemovedByUserId",
                principalTable: "UserIdentity",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_CRUContractHistory_CRUContract_CRUContractId",
                table: "CRUContractHistory",
                column: "CRUContractId",
                principalTable: "CRUContract",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_CRUContract_UserIdentity_RemovedByUserId",
                table: "CRUContract");

            migrationBuilder.DropForeignKey(
                name: "FK_CRUContractHistory_CRUContract_CRUContractId",
                table: "CRUContractHistory");

            migrationBuilder.DropIndex(
                name: "IX_CRUContractHistory_CRUContractId",
                table: "CRUContractHistory");

            migrationBuilder.DropIndex(
                name: "IX_CRUContract_RemovedByUserId",
                table: "CRUContract");

            migrationBuilder.DropColumn(
                name: "CRUContractId",
                table: "CRUContractHistory");

            migrationBuilder.DropColumn(
                name: "RemovedByUserId",
                table: "CRUContract");

            migrationBuilder.DropColumn(
                name: "RemovedDate",
                table: "CRUContract");
        }
    }
}
#pragma warning restore IDE0065
