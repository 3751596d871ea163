/*
 * Adds a required integer VirtualizationSource column to the VNetwork and VDataStore tables for
 * the SQL Server context, and drops both on rollback.
 */
#nullable disable

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations;

[DbContext(typeof(MSSQLEntityContext))]
[Migration("20260330100743_VNetwork_VDataStore_VirtualizationSource")]
public partial class VNetwork_VDataStore_VirtualizationSource : Migration {
	/// <inheritdoc />
	protected override void Up(MigrationBuilder migrationBuilder) {
		// Because the column is non-nullable, the default of 0 gives existing rows a value when
		// the column is added.
		migrationBuilder.AddColumn<int>(
			name: "VirtualizationSource",
			table: "VNetwork",
			type: "int",
			nullable: false,
			defaultValue: 0);

		// VDataStore gets the same definition, so both tables start at 0.
		migrationBuilder.AddColumn<int>(
			name: "VirtualizationSource",
			table: "VDataStore",
			type: "int",
			nullable: false,
			defaultValue: 0);
	}

	/// <inheritdoc />
	protected override void Down(MigrationBuilder migrationBuilder) {
		// Rolling back discards any values stored in these columns.
		migrationBuilder.DropColumn(
			name: "VirtualizationSource",
			table: "VNetwork");

		migrationBuilder.DropColumn(
			name: "VirtualizationSource",
			table: "VDataStore");
	}
}
