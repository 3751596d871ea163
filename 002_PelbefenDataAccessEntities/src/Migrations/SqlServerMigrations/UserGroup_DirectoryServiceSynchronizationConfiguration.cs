/*
 * Links user groups to directory-service synchronization configurations in the SQL Server schema
 * as an EF Core migration. Up adds a nullable reference column to UserGroup, indexes it, and ties
 * it by foreign key to DirectoryServiceSynchronizationConfig.Id; Down removes these in reverse
 * order.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations;

/// <inheritdoc />
[DbContext(typeof(MSSQLEntityContext))]
[Migration("20260323120238_UserGroup_DirectoryServiceSynchronizationConfiguration")]
public partial class UserGroup_DirectoryServiceSynchronizationConfiguration : Migration
{
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // The column is nullable, so existing UserGroup rows stay valid without a value and a
        // group may have no linked configuration.
        migrationBuilder.AddColumn<Guid>(
            name: "DirectoryServiceSynchronizationConfigurationId",
            table: "UserGroup",
            type: "uniqueidentifier",
            nullable: true);

        migrationBuilder.CreateIndex(
            name: "IX_UserGroup_DirectoryServiceSynchronizationConfigurationId",
            table: "UserGroup",
            column: "DirectoryServiceSynchronizationConfigurationId");

        // With NoAction, SQL Server rejects deleting a configuration row while any group still
        // references it, instead of cascading or setting nulls.
        migrationBuilder.AddForeignKey(
            name: "FK_UserGroup_DirectoryServiceSynchronizationConfig_DirectoryServiceSynchronizationConfigurationId",
            table: "UserGroup",
            column: "DirectoryServiceSynchronizationConfigurationId",
            principalTable: "DirectoryServiceSynchronizationConfig",
            principalColumn: "Id",
            onDelete: ReferentialAction.NoAction);
    }

    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // The foreign key goes first because it depends on the column and index removed below.
        migrationBuilder.DropForeignKey(
            name: "FK_UserGroup_DirectoryServiceSynchronizationConfig_DirectoryServiceSynchronizationConfigurationId",
            table: "UserGroup");

        migrationBuilder.DropIndex(
            name: "IX_UserGroup_DirectoryServiceSynchronizationConfigurationId",
            table: "UserGroup");

        // Dropping the column discards every stored group-to-configuration link.
        migrationBuilder.DropColumn(
            name: "DirectoryServiceSynchronizationConfigurationId",
            table: "UserGroup");
    }
}
