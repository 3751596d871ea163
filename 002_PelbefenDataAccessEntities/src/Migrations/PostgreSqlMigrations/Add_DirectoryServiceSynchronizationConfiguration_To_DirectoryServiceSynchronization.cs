/*
 * Adds an optional link from each directory service synchronization log row to a synchronization
 * configuration row on PostgreSQL, and removes it again on rollback. Up creates a nullable uuid
 * column, indexes it and constrains it to the configuration table's Id, and Down undoes these
 * steps in reverse order.
 */
namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
  using System;
  using Microsoft.EntityFrameworkCore;
  using Microsoft.EntityFrameworkCore.Infrastructure;
  using Microsoft.EntityFrameworkCore.Metadata;
  using Microsoft.EntityFrameworkCore.Migrations;
  using Pelbefen.DataAccess.Entities.Models;

  [DbContext(typeof(PostgreSQLEntityContext))]
  [Migration("20260724100001_Add_DirectoryServiceSynchronizationConfiguration_To_DirectoryServiceSynchronization")]
  public partial class Add_DirectoryServiceSynchronizationConfiguration_To_DirectoryServiceSynchronization : Migration
  {
    protected override void Up(MigrationBuilder migrationBuilder)
    {
      // Nullable, so log rows that exist before this migration stay valid with no configuration
      // set.
      _ = migrationBuilder.AddColumn<Guid>(
        name: "DirectoryServiceSynchronizationConfigurationId",
        table: "DirectoryServiceSynchronizationLog",
        type: "uuid",
        nullable: true);

      // The name is cut to 63 characters, PostgreSQL's identifier limit, and ends in a tilde; Down
      // must use the same string.
      _ = migrationBuilder.CreateIndex(
        name: "IX_DirectoryServiceSynchronizationLog_DirectoryServiceSynchron~",
        table: "DirectoryServiceSynchronizationLog",
        column: "DirectoryServiceSynchronizationConfigurationId");

      // NoAction means deleting a configuration that log rows still reference fails, rather than
      // clearing or deleting those rows.
      _ = migrationBuilder.AddForeignKey(
        name: "FK_DirectoryServiceSynchronizationLog_DirectoryServiceSynchron~",
        table: "DirectoryServiceSynchronizationLog",
        column: "DirectoryServiceSynchronizationConfigurationId",
        principalTable: "DirectoryServiceSynchronizationConfig",
        principalColumn: "Id",
        onDelete: ReferentialAction.NoAction);
    }

    protected override void Down(MigrationBuilder migrationBuilder)
    {
      // The key goes first because it depends on the column dropped below.
      _ = migrationBuilder.DropForeignKey(
        name: "FK_DirectoryServiceSynchronizationLog_DirectoryServiceSynchron~",
        table: "DirectoryServiceSynchronizationLog");

      _ = migrationBuilder.DropIndex(
        name: "IX_DirectoryServiceSynchronizationLog_DirectoryServiceSynchron~",
        table: "DirectoryServiceSynchronizationLog");

      _ = migrationBuilder.DropColumn(
        name: "DirectoryServiceSynchronizationConfigurationId",
        table: "DirectoryServiceSynchronizationLog");
    }
  }
}
