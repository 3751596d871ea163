/*
 * EF Core migration for the PostgreSQL context that adds two nullable columns, one text and one
 * integer, to the CRUContract table, and drops them again on rollback.
 */
#nullable disable
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(Pelbefen.DataAccess.Entities.Models.PostgreSQLEntityContext))]
    [Migration("20260706113802_Add_CRUContract_CRUSystemNumber_OxOrdinalNumber")]
    public partial class Add_CRUContract_CRUSystemNumber_OxOrdinalNumber : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is nullable and has no default, existing rows receive null and
            // inserts that omit it still succeed.
            migrationBuilder.AddColumn<string>(
                name: "CRUSystemNumber",
                table: "CRUContract",
                type: "text",
                nullable: true);

            // This is also nullable, so existing rows hold null here rather than 0.
            migrationBuilder.AddColumn<int>(
                name: "OxOrdinalNumber",
                table: "CRUContract",
                type: "integer",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back drops the columns that Up added, and any values stored in them are
            // lost.
            migrationBuilder.DropColumn(
                name: "CRUSystemNumber",
                table: "CRUContract");

            // This drops the second column as well, returning the table to its shape before Up
            // ran.
            migrationBuilder.DropColumn(
                name: "OxOrdinalNumber",
                table: "CRUContract");
        }
    }
}
