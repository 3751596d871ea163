#pragma warning disable
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.SqlServer.Internal;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260619102739_Add_OxStatus_OxStatusChangeDate_AgreementId_To_CRUContract")]
    public partial class Add_OxStatus_OxStatusChangeDate_AgreementId_To_CRUContract : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<Guid>(
                name: "AgreementId",
                table: "CRUContract",
                type: "uniqueidentifier",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "OxStatus",
                table: "CRUContract",
                type: "int",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<DateTime>(
                name: "OxStatusChangeDate",
                table: "CRUContract",
                type: "datetime2",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "AgreementId",
                table: "CRUContract");

            migrationBuilder.DropColumn(
                name: "OxStatus",
                table: "CRUContract");

            migrationBuilder.DropColumn(
                name: "OxStatusChangeDate",
                table: "CRUContract");
        }
    }
}
