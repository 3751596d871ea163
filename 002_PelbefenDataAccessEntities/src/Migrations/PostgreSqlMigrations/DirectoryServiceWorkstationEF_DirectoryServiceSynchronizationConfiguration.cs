/*
 * EF Core migration for the PostgreSQL context that gives DirectoryServiceWorkstation rows an
 * optional reference to DirectoryServiceSynchronizationConfig rows. Up adds a column, indexes it,
 * then adds a foreign key to Id, and Down undoes these steps in reverse.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Pelbefen.DataAccess.Entities.Models;
using Microsoft.EntityFrameworkCore;
using System.Diagnostics.CodeAnalysis;
using System;

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations;

/// <inheritdoc />
[DbContext(typeof(PostgreSQLEntityContext))]
[Migration("20260528124144_DirectoryServiceWorkstationEF_DirectoryServiceSynchronizationConfiguration")]
public partial class DirectoryServiceWorkstationEF_DirectoryServiceSynchronizationConfiguration : Microsoft.EntityFrameworkCore.Migrations.Migration {

    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder) {
        // Nullable, so existing workstation rows get NULL and need no backfill before the foreign
        // key is added.
        migrationBuilder.AddColumn<Guid>(
            name: "DirectoryServiceSynchronizationConfigurationId",
            table: "DirectoryServiceWorkstation",
            type: "uuid",
            nullable: true);

        // Down drops the index by this exact name, including the trailing tilde, so the two must
        // stay identical.
        migrationBuilder.CreateIndex(
            name: "IX_DirectoryServiceWorkstation_DirectoryServiceSynchronization~",
            table: "DirectoryServiceWorkstation",
            column: "DirectoryServiceSynchronizationConfigurationId");

        // NULL values satisfy the constraint, so only non-null ids must exist in the config table.
        migrationBuilder.AddForeignKey(
            name: "FK_DirectoryServiceWorkstation_DirectoryServiceSynchronization~",
            table: "DirectoryServiceWorkstation",
            column: "DirectoryServiceSynchronizationConfigurationId",
            principalTable: "DirectoryServiceSynchronizationConfig",
            principalColumn: "Id");
    }

    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder) {
        // Dropped first because this constraint depends on the column removed below.
        migrationBuilder.DropForeignKey(
            name: "FK_DirectoryServiceWorkstation_DirectoryServiceSynchronization~",
            table: "DirectoryServiceWorkstation");

        migrationBuilder.DropIndex(
            name: "IX_DirectoryServiceWorkstation_DirectoryServiceSynchronization~",
            table: "DirectoryServiceWorkstation");

        // Removing the column discards every stored workstation-to-configuration link.
        migrationBuilder.DropColumn(
            name: "DirectoryServiceSynchronizationConfigurationId",
            table: "DirectoryServiceWorkstation");
    }
}
