/*
 * Adds a nullable CRU_Location text column of up to 100 characters to dbo.CRUContract, and drops
 * it on rollback.
 */
#nullable disable

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional, can't be done with generated code when it's the case.

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations;

/// <inheritdoc />
[DbContext(typeof(Models.MSSQLEntityContext))]
[Migration("20260702080805_Add_Location_To_CRUContract")]
public partial class Add_Location_To_CRUContract : Migration {
	/// <inheritdoc />
	protected override void Up(MigrationBuilder migrationBuilder) {
		// Nullable, so existing CRUContract rows need no default value when the column is added;
		// nvarchar(100) matches maxLength 100.
		migrationBuilder.AddColumn<string>(
			name: "CRU_Location",
			schema: "dbo",
			table: "CRUContract",
			type: "nvarchar(100)",
			maxLength: 100,
			nullable: true);
	}

	/// <inheritdoc />
	protected override void Down(MigrationBuilder migrationBuilder) {
		// Dropping the column discards every location value stored since Up ran.
		migrationBuilder.DropColumn(
			name: "CRU_Location",
			schema: "dbo",
			table: "CRUContract");
	}
}
