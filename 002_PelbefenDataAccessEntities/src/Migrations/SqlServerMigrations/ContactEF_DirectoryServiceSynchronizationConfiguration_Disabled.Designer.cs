using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260928130915_ContactEF_DirectoryServiceSynchronizationConfiguration_Disabled")]
    public partial class ContactEF_DirectoryServiceSynchronizationConfiguration_Disabled : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<Guid>(
                name: "DirectoryServiceSynchronizationConfigurationId",
                table: "Contact",
                type: "uniqueidentifier",
                nullable: true);

            migrationBuilder.AddColumn<bool>(
                name: "Disabled",
                table: "Contact",
                type: "bit",
                nullable: false,
                defaultValue: false);

            migrationBuilder.CreateIndex(
                name: "IX_Contact_DirectoryServiceSynchronizationConfigurationId",
                table: "Contact",
                column: "DirectoryServiceSynchronizationConfigurationId");

            migrationBuilder.AddForeignKey(
                name: "FK_Contact_DirectoryServiceSynchronizationConfig_DirectoryServiceSynchronizationConfigurationId",
                table: "Contact",
                column: "DirectoryServiceSynchronizationConfigurationId",
                principalTable: "DirectoryServiceSynchronizationConfig",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction,
                onUpdate: ReferentialAction.NoAction);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_Contact_DirectoryServiceSynchronizationConfig_DirectoryServiceSynchronizationConfigurationId",
                table: "Contact");

            migrationBuilder.DropIndex(
                name: "IX_Contact_DirectoryServiceSynchronizationConfigurationId",
                table: "Contact");

            migrationBuilder.DropColumn(
                name: "DirectoryServiceSynchronizationConfigurationId",
                table: "Contact");

            migrationBuilder.DropColumn(
                name: "Disabled",
                table: "Contact");
        }
    }
}
