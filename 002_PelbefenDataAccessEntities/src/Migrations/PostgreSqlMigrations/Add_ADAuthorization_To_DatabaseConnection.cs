/*
 * Entity Framework Core migration for the PostgreSQL context that adds a non-nullable boolean
 * ADAuthorization column to the DatabaseConnection table in Up and drops it again in Down.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260421103503_Add_ADAuthorization_To_DatabaseConnection")]
    public partial class Add_ADAuthorization_To_DatabaseConnection : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing rows receive false from the default value, so the NOT NULL constraint holds
            // without a separate backfill step.
            migrationBuilder.AddColumn<bool>(
                name: "ADAuthorization",
                table: "DatabaseConnection",
                type: "boolean",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards every stored ADAuthorization value, and reapplying Up resets
            // all rows to false.
            migrationBuilder.DropColumn(
                name: "ADAuthorization",
                table: "DatabaseConnection");
        }
    }
}
