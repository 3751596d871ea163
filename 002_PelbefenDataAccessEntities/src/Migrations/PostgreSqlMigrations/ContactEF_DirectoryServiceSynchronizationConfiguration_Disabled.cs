/*
 * Adds to the Contact table an optional link to a DirectoryServiceSynchronizationConfig row and a
 * required Disabled flag, and removes both again on rollback. Up adds the columns first, then the
 * index and the foreign key that refer to one of them. Down undoes these steps in reverse order.
 */
#nullable disable

using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260928131734_ContactEF_DirectoryServiceSynchronizationConfiguration_Disabled")]
    public partial class ContactEF_DirectoryServiceSynchronizationConfiguration_Disabled : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing Contact rows stay valid without a configuration; null means
            // the contact is not linked to one.
            migrationBuilder.AddColumn<Guid>(
                name: "DirectoryServiceSynchronizationConfigurationId",
                table: "Contact",
                type: "uuid",
                nullable: true);

            // A non-null column added to a table that may already hold rows needs a default, so
            // existing contacts start as false.
            migrationBuilder.AddColumn<bool>(
                name: "Disabled",
                table: "Contact",
                type: "boolean",
                nullable: false,
                defaultValue: false);

            // Indexes the new link column so lookups and joins from a configuration to its
            // contacts need not scan the table.
            migrationBuilder.CreateIndex(
                name: "IX_Contact_DirectoryServiceSynchronizationConfigurationId",
                table: "Contact",
                column: "DirectoryServiceSynchronizationConfigurationId");

            // Each non-null value must match an Id in DirectoryServiceSynchronizationConfig; null
            // values are not checked.
            migrationBuilder.AddForeignKey(
                name: "FK_Contact_DirectoryServiceSynchronizationConfig_DirectoryServ~",
                table: "Contact",
                column: "DirectoryServiceSynchronizationConfigurationId",
                principalTable: "DirectoryServiceSynchronizationConfig",
                principalColumn: "Id");
        }

        /// <summary>
        /// Runs Up's steps in reverse: the foreign key and index go before the column they use.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_Contact_DirectoryServiceSynchronizationConfig_DirectoryServ~",
                table: "Contact");

            migrationBuilder.DropIndex(
                name: "IX_Contact_DirectoryServiceSynchronizationConfigurationId",
                table: "Contact");

            migrationBuilder.DropColumn(
                name: "DirectoryServiceSynchronizationConfigurationId",
                table: "Contact");

            // Dropping this column discards every stored Disabled value, so re-applying Up resets
            // all contacts to false.
            migrationBuilder.DropColumn(
                name: "Disabled",
                table: "Contact");
        }
    }
}
