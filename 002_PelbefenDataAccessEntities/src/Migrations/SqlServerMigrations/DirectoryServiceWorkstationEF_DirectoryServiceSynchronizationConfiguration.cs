/*
 * Links each DirectoryServiceWorkstation row to an optional DirectoryServiceSynchronizationConfig
 * row in SQL Server. Up adds a nullable GUID column, indexes it and makes it a foreign key to the
 * configuration's Id. Down undoes these steps in reverse order.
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
    [Migration("20260528121549_DirectoryServiceWorkstationEF_DirectoryServiceSynchronizationConfiguration")]
    public partial class DirectoryServiceWorkstationEF_DirectoryServiceSynchronizationConfiguration : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing workstation rows stay valid and hold NULL until a
            // configuration is assigned.
            migrationBuilder.AddColumn<Guid>(
                name: "DirectoryServiceSynchronizationConfigurationId",
                table: "DirectoryServiceWorkstation",
                type: "uniqueidentifier",
                nullable: true);

            // Indexes the new column so lookups and joins by configuration need not scan the
            // table.
            migrationBuilder.CreateIndex(
                name: "IX_DirectoryServiceWorkstation_DirectoryServiceSynchronizationConfigurationId",
                table: "DirectoryServiceWorkstation",
                column: "DirectoryServiceSynchronizationConfigurationId");

            // Rows left NULL are not checked against the configuration table. No delete action is
            // passed, so the builder's default applies.
            migrationBuilder.AddForeignKey(
                name: "FK_DirectoryServiceWorkstation_DirectoryServiceSynchronizationConfig_DirectoryServiceSynchronizationConfigurationId",
                table: "DirectoryServiceWorkstation",
                column: "DirectoryServiceSynchronizationConfigurationId",
                principalTable: "DirectoryServiceSynchronizationConfig",
                principalColumn: "Id");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The constraint goes first because it depends on the column.
            migrationBuilder.DropForeignKey(
                name: "FK_DirectoryServiceWorkstation_DirectoryServiceSynchronizationConfig_DirectoryServiceSynchronizationConfigurationId",
                table: "DirectoryServiceWorkstation");

            // SQL Server will not drop a column that an index still uses.
            migrationBuilder.DropIndex(
                name: "IX_DirectoryServiceWorkstation_DirectoryServiceSynchronizationConfigurationId",
                table: "DirectoryServiceWorkstation");

            // Any stored workstation-to-configuration links are lost.
            migrationBuilder.DropColumn(
                name: "DirectoryServiceSynchronizationConfigurationId",
                table: "DirectoryServiceWorkstation");
        }
    }
}
