using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations;

[DbContext(typeof(PostgreSQLEntityContext))]
[Migration("20260626103825_Add_CRUContractHistory_Reason")]
public partial class Add_CRUContractHistory_Reason : Migration
{
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        migrationBuilder.AddColumn<Guid>(
            name: "CreatedByUserId",
            table: "CRUContractHistory",
            type: "uuid",
            nullable: true);

        migrationBuilder.AddColumn<DateTime>(
            name: "CreatedDate",
            table: "CRUContractHistory",
            type: "timestamp without time zone",
            nullable: false,
            defaultValue: new DateTime(1, 1, 1, 0, 0, 0, 0, DateTimeKind.Unspecified));

        migrationBuilder.AddColumn<string>(
            name: "Reason",
            table: "CRUContractHistory",
            type: "text",
            nullable: true);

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

    protected override void Down(MigrationBuilder migrationBuilder)
    {
        migrationBuilder.DropForeignKey(
            name: "FK_CRUContractHistory_UserIdentity_CreatedByUserId",
            table: "CRUContractHistory");

        migrationBuilder.DropIndex(
            name: "IX_CRUContractHistory_CreatedByUserId",
            table: "CRUContractHistory");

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
