/*
 * An Entity Framework Core migration for the PostgreSQL context whose Up and Down steps are exact
 * inverses, so applying and then reverting it leaves the Issue table's schema as it was.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations;

using Microsoft.EntityFrameworkCore.Infrastructure;
using Pelbefen.DataAccess.Entities.Models;

/// <summary>
/// Renames the <c>Issue.DueDateManual</c> column to <c>Issue.DueDateSLA</c> for the
/// PostgreSQL provider.
/// </summary>
[DbContext(typeof(PostgreSQLEntityContext))]
[Migration("20260813093827_Add_IssueDueDateSLA")]
public partial class Add_IssueDueDateSLA : Migration
{
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // Renaming in place keeps each row's stored due date, which dropping and re-adding the
        // column would lose.
        migrationBuilder.RenameColumn(
            name: "DueDateManual",
            table: "Issue",
            newName: "DueDateSLA");
    }

    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // Restores the earlier column name when this migration is rolled back.
        migrationBuilder.RenameColumn(
            name: "DueDateSLA",
            table: "Issue",
            newName: "DueDateManual");
    }
}
