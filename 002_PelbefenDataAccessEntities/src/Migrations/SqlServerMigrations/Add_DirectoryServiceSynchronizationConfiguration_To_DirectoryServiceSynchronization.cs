/*
 * Links each directory service synchronization log row to an optional configuration row through a
 * nullable column, an index and a foreign key to DirectoryServiceSynchronizationConfig. Down
 * removes the same three objects in the reverse order.
 */
#nullable disable

using System.ComponentModel.DataAnnotations;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations;

[Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(Pelbefen.DataAccess.Entities.Models.MSSQLEntityContext))]
[Migration("20260724095515_Add_DirectoryServiceSynchronizationConfiguration_To_DirectoryServiceSynchronization")]
/// <inheritdoc />
public partial class Add_DirectoryServiceSynchronizationConfiguration_To_DirectoryServiceSynchronization : Migration {
	/// <inheritdoc />
	protected override void Up(MigrationBuilder migrationBuilder) {
		// Because the column is nullable, existing log rows receive NULL and keep no configuration
		// link until one is set.
		migrationBuilder.AddColumn<System.Guid>(
			name: "DirectoryServiceSynchronizationConfigurationId",
			table: "DirectoryServiceSynchronizationLog",
			type: "uniqueidentifier",
			nullable: true);

		// Indexes the new column so that finding the log rows of one configuration does not scan
		// the whole log table.
		migrationBuilder.CreateIndex(
			name: "IX_DirectoryServiceSynchronizationLog_DirectoryServiceSynchronizationConfigurationId",
			table: "DirectoryServiceSynchronizationLog",
			column: "DirectoryServiceSynchronizationConfigurationId");

		// No onDelete is given, so the EF Core default NoAction applies, and the database rejects
		// deleting a configuration that log rows still reference.
		migrationBuilder.AddForeignKey(
			name: "FK_DirectoryServiceSynchronizationLog_DirectoryServiceSynchronizationConfig_DirectoryServiceSynchronizationConfigurationId",
			table: "DirectoryServiceSynchronizationLog",
			column: "DirectoryServiceSynchronizationConfigurationId",
			principalTable: "DirectoryServiceSynchronizationConfig",
			principalColumn: "Id");
	}

	/// <inheritdoc />
	protected override void Down(MigrationBuilder migrationBuilder) {
		// The constraint and the index depend on the column, so both are dropped before the column
		// itself.
		migrationBuilder.DropForeignKey(
			name: "FK_DirectoryServiceSynchronizationLog_DirectoryServiceSynchronizationConfig_DirectoryServiceSynchronizationConfigurationId",
			table: "DirectoryServiceSynchronizationLog");

		migrationBuilder.DropIndex(
			name: "IX_DirectoryServiceSynchronizationLog_DirectoryServiceSynchronizationConfigurationId",
			table: "DirectoryServiceSynchronizationLog");

		migrationBuilder.DropColumn(
			name: "DirectoryServiceSynchronizationConfigurationId",
			table: "DirectoryServiceSynchronizationLog");
	}
}
