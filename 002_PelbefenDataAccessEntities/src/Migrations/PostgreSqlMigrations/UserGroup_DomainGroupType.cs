/*
 * Adds a required integer DomainGroupType column to the PostgreSQL UserGroup table, and removes it
 * again when the migration is rolled back.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260401095331_UserGroup_DomainGroupType")]
    public partial class UserGroup_DomainGroupType : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing rows receive 0 here because the column is non-nullable, and PostgreSQL
            // rejects a NOT NULL column without a default on a populated table.
            migrationBuilder.AddColumn<int>(
                name: "DomainGroupType",
                table: "UserGroup",
                type: "integer",
                nullable: false,
                defaultValue: 0);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards stored values, so reapplying Up resets every row to 0.
            migrationBuilder.DropColumn(
                name: "DomainGroupType",
                table: "UserGroup");
        }
    }
}
