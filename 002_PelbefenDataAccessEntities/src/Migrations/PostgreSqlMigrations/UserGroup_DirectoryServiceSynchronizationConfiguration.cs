/*
 * Adds an optional link from each UserGroup row to a row of DirectoryServiceSynchronizationConfig
 * in PostgreSQL, and removes it on rollback. Up adds a nullable uuid column, indexes it, then adds
 * the foreign key, and Down undoes these steps in reverse order.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260323120404_UserGroup_DirectoryServiceSynchronizationConfiguration")]
    public partial class UserGroup_DirectoryServiceSynchronizationConfiguration : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Being nullable, the column needs no default: existing groups get NULL, and a group
            // may stay unlinked.
            migrationBuilder.AddColumn<Guid>(
                name: "DirectoryServiceSynchronizationConfigurationId",
                table: "UserGroup",
                type: "uuid",
                nullable: true);

            // Speeds up finding the groups that point to a given configuration.
            migrationBuilder.CreateIndex(
                name: "IX_UserGroup_DirectoryServiceSynchronizationConfigurationId",
                table: "UserGroup",
                column: "DirectoryServiceSynchronizationConfigurationId");

            // No delete action is given, so the default NoAction applies, and deleting a
            // configuration that groups still reference fails.
            migrationBuilder.AddForeignKey(
                name: "FK_UserGroup_DirectoryServiceSynchronizationConfig_DirectorySe~",
                table: "UserGroup",
                column: "DirectoryServiceSynchronizationConfigurationId",
                principalTable: "DirectoryServiceSynchronizationConfig",
                principalColumn: "Id");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The constraint name must match the one created in Up exactly, or the drop fails.
            migrationBuilder.DropForeignKey(
                name: "FK_UserGroup_DirectoryServiceSynchronizationConfig_DirectorySe~",
                table: "UserGroup");

            migrationBuilder.DropIndex(
                name: "IX_UserGroup_DirectoryServiceSynchronizationConfigurationId",
                table: "UserGroup");

            // Dropping the column discards every stored link, and rollback cannot restore it.
            migrationBuilder.DropColumn(
                name: "DirectoryServiceSynchronizationConfigurationId",
                table: "UserGroup");
        }
    }
}
