#pragma warning disable CS1591

using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    [DbContext(typeof(global::Pelbefen.DataAccess.Entities.Models.MSSQLEntityContext))]
    [Migration("20260227131633_AttributeDefinition_Removed")]
    public partial class AttributeDefinition_Removed : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<Guid>(
                name: "RemovedByUserId",
                table: "AttributeDefinition",
                type: "uniqueidentifier",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "RemovedDate",
                table: "AttributeDefinition",
                type: "datetime2",
                nullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_AttributeDefinition_RemovedByUserId",
                table: "AttributeDefinition",
                column: "RemovedByUserId");

            migrationBuilder.AddForeignKey(
                name: "FK_AttributeDefinition_UserIdentity_RemovedByUserId",
                table: "AttributeDefinition",
                column: "RemovedByUserId",
                principalTable: "UserIdentity",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_AttributeDefinition_UserIdentity_RemovedByUserId",
                table: "AttributeDefinition");

            migrationBuilder.DropIndex(
                name: "IX_AttributeDefinition_RemovedByUserId",
                table: "AttributeDefinition");

            migrationBuilder.DropColumn(
                name: "RemovedByUserId",
                table: "AttributeDefinition");

            migrationBuilder.DropColumn(
                name: "RemovedDate",
                table: "AttributeDefinition");
        }
    }
}
#pragma warning restore CS1591
