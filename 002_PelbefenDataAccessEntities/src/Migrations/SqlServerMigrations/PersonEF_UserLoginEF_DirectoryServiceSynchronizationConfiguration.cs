/*
 * Gives each Person and UserLogin row an optional link to a DirectoryServiceSynchronizationConfig
 * row on SQL Server, and removes that link again. Up adds a nullable Guid column to both tables,
 * indexes it and then ties it to the config table's Id by foreign key. Down undoes these steps in
 * reverse order: constraints first, columns last.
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
    [Migration("20260922130751_PersonEF_UserLoginEF_DirectoryServiceSynchronizationConfiguration")]
    public partial class PersonEF_UserLoginEF_DirectoryServiceSynchronizationConfiguration : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is nullable, so existing UserLogin rows need no default value and all
            // start as NULL, with no configuration linked.
            migrationBuilder.AddColumn<Guid>(
                name: "DirectoryServiceSynchronizationConfigurationId",
                table: "UserLogin",
                type: "uniqueidentifier",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "DirectoryServiceSynchronizationConfigurationId",
                table: "Person",
                type: "uniqueidentifier",
                nullable: true);

            // SQL Server does not index a foreign key column by itself, so this index keeps
            // lookups by configuration, and the reference check when a config row is deleted, from
            // scanning the whole table.
            migrationBuilder.CreateIndex(
                name: "IX_UserLogin_DirectoryServiceSynchronizationConfigurationId",
                table: "UserLogin",
                column: "DirectoryServiceSynchronizationConfigurationId");

            migrationBuilder.CreateIndex(
                name: "IX_Person_DirectoryServiceSynchronizationConfigurationId",
                table: "Person",
                column: "DirectoryServiceSynchronizationConfigurationId");

            // With NoAction, deleting a configuration that a Person still references fails rather
            // than cascading; rows holding NULL are never checked against the parent.
            migrationBuilder.AddForeignKey(
                name: "FK_Person_DirectoryServiceSynchronizationConfig_DirectoryServiceSynchronizationConfigurationId",
                table: "Person",
                column: "DirectoryServiceSynchronizationConfigurationId",
                principalTable: "DirectoryServiceSynchronizationConfig",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);

            // UserLogin rows follow the same NoAction rule.
            migrationBuilder.AddForeignKey(
                name: "FK_UserLogin_DirectoryServiceSynchronizationConfig_DirectoryServiceSynchronizationConfigurationId",
                table: "UserLogin",
                column: "DirectoryServiceSynchronizationConfigurationId",
                principalTable: "DirectoryServiceSynchronizationConfig",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Constraints go first because SQL Server will not drop a column while a foreign key
            // or index still depends on it.
            migrationBuilder.DropForeignKey(
                name: "FK_Person_DirectoryServiceSynchronizationConfig_DirectoryServiceSynchronizationConfigurationId",
                table: "Person");

            migrationBuilder.DropForeignKey(
                name: "FK_UserLogin_DirectoryServiceSynchronizationConfig_DirectoryServiceSynchronizationConfigurationId",
                table: "UserLogin");

            // The indexes are dropped next for the same dependency reason.
            migrationBuilder.DropIndex(
                name: "IX_UserLogin_DirectoryServiceSynchronizationConfigurationId",
                table: "UserLogin");

            migrationBuilder.DropIndex(
                name: "IX_Person_DirectoryServiceSynchronizationConfigurationId",
                table: "Person");

            // Dropping the columns discards every stored link; running Up again restores the
            // columns empty.
            migrationBuilder.DropColumn(
                name: "DirectoryServiceSynchronizationConfigurationId",
                table: "UserLogin");

            migrationBuilder.DropColumn(
                name: "DirectoryServiceSynchronizationConfigurationId",
                table: "Person");
        }
    }
}
