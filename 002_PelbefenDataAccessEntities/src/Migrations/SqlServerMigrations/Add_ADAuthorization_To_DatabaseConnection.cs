/*
 * EF Core migration for the SQL Server context that adds a required boolean ADAuthorization column
 * to the DatabaseConnection table in Up and removes it again in Down.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260421103337_Add_ADAuthorization_To_DatabaseConnection")]
    public partial class Add_ADAuthorization_To_DatabaseConnection : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so the default of false is what fills it for every row
            // that already exists when the migration runs.
            migrationBuilder.AddColumn<bool>(
                name: "ADAuthorization",
                table: "DatabaseConnection",
                type: "bit",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column loses any values stored in it, so rolling back cannot be undone
            // without data loss.
            migrationBuilder.DropColumn(
                name: "ADAuthorization",
                table: "DatabaseConnection");
        }
    }
}
