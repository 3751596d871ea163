/*
 * EF Core migration for the PostgreSQL entity context that adds an index on the Issue table's
 * ArchivedDate column when applied and drops it on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations;

/// <inheritdoc />
[DbContext(typeof(PostgreSQLEntityContext))]
[Migration("20260216075946_Add_Index_to_ArchivedDate_in_Issue")]
public partial class Add_Index_to_ArchivedDate_in_Issue : Migration
{
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // No unique flag is passed, so this index is non-unique and rows may share an
        // ArchivedDate.
        migrationBuilder.CreateIndex(
            name: "IX_Issue_ArchivedDate",
            table: "Issue",
            column: "ArchivedDate");
    }

    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // The name must match the one given in Up, or the rollback cannot find the index to drop.
        migrationBuilder.DropIndex(
            name: "IX_Issue_ArchivedDate",
            table: "Issue");
    }
}
