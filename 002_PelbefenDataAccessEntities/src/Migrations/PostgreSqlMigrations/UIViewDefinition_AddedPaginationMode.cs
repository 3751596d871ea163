/*
 * EF Core migration for the PostgreSQL context that adds a required integer PaginationMode column
 * to UIViewDefinition in Up and removes it in Down.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;


#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
	/// <inheritdoc />
	[DbContext(typeof(PostgreSQLEntityContext))]
	[Migration("20260622084751_UIViewDefinition_AddedPaginationMode")]
	public partial class UIViewDefinition_AddedPaginationMode : Migration
	{
		/// <inheritdoc />
		protected override void Up(MigrationBuilder migrationBuilder)
		{
			// Because the column is non-nullable, existing rows need the default of 0 to be filled
			// in when it is added.
			migrationBuilder.AddColumn<int>(
				name: "PaginationMode",
				table: "UIViewDefinition",
				type: "integer",
				nullable: false,
				defaultValue: 0);
		}

		/// <inheritdoc />
		protected override void Down(MigrationBuilder migrationBuilder)
		{
			// Dropping the column discards the stored values, so running Up again resets every row
			// to 0.
			migrationBuilder.DropColumn(
				name: "PaginationMode",
				table: "UIViewDefinition");
		}
	}
}
