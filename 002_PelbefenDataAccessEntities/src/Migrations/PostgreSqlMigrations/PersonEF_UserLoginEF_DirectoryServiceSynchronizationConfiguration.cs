/*
 * EF Core migration for the PostgreSQL context that gives both UserLogin and Person a nullable
 * uuid column referencing DirectoryServiceSynchronizationConfig.Id. Up adds the columns first,
 * then indexes them, then adds the foreign keys, so each step builds on a column that already
 * exists. Down undoes the same objects in reverse order: keys, then indexes, then columns.
 */
#nullable disable

using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260922131057_PersonEF_UserLoginEF_DirectoryServiceSynchronizationConfiguration")]
    public partial class PersonEF_UserLoginEF_DirectoryServiceSynchronizationConfiguration : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is nullable, so existing UserLogin rows get NULL and need no default
            // value. Rows not linked to a synchronization configuration stay NULL.
            migrationBuilder.AddColumn<Guid>(
                name: "DirectoryServiceSynchronizationConfigurationId",
                table: "UserLogin",
                type: "uuid",
                nullable: true);

            // Person gets the same nullable column, so existing people likewise start unlinked.
            migrationBuilder.AddColumn<Guid>(
                name: "DirectoryServiceSynchronizationConfigurationId",
                table: "Person",
                type: "uuid",
                nullable: true);

            // Indexing the referencing column supports lookups of all logins tied to one
            // configuration.
            migrationBuilder.CreateIndex(
                name: "IX_UserLogin_DirectoryServiceSynchronizationConfigurationId",
                table: "UserLogin",
                column: "DirectoryServiceSynchronizationConfigurationId");

            migrationBuilder.CreateIndex(
                name: "IX_Person_DirectoryServiceSynchronizationConfigurationId",
                table: "Person",
                column: "DirectoryServiceSynchronizationConfigurationId");

            // No onDelete is given, so EF's default referential action applies. Deleting a
            // configuration row that a person still references is then rejected by the database.
            migrationBuilder.AddForeignKey(
                name: "FK_Person_DirectoryServiceSynchronizationConfig_DirectoryServi~",
                table: "Person",
                column: "DirectoryServiceSynchronizationConfigurationId",
                principalTable: "DirectoryServiceSynchronizationConfig",
                principalColumn: "Id");

            // The key name must match, character for character, the one that Down drops.
            migrationBuilder.AddForeignKey(
                name: "FK_UserLogin_DirectoryServiceSynchronizationConfig_DirectorySe~",
                table: "UserLogin",
                column: "DirectoryServiceSynchronizationConfigurationId",
                principalTable: "DirectoryServiceSynchronizationConfig",
                principalColumn: "Id");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The foreign keys go first, before the indexes and columns they are built on are
            // removed.
            migrationBuilder.DropForeignKey(
                name: "FK_Person_DirectoryServiceSynchronizationConfig_DirectoryServi~",
                table: "Person");

            migrationBuilder.DropForeignKey(
                name: "FK_UserLogin_DirectoryServiceSynchronizationConfig_DirectorySe~",
                table: "UserLogin");

            migrationBuilder.DropIndex(
                name: "IX_UserLogin_DirectoryServiceSynchronizationConfigurationId",
                table: "UserLogin");

            migrationBuilder.DropIndex(
                name: "IX_Person_DirectoryServiceSynchronizationConfigurationId",
                table: "Person");

            // Dropping the column discards every stored link between logins and configurations.
            migrationBuilder.DropColumn(
                name: "DirectoryServiceSynchronizationConfigurationId",
                table: "UserLogin");

            migrationBuilder.DropColumn(
                name: "DirectoryServiceSynchronizationConfigurationId",
                table: "Person");
        }
    }
}
