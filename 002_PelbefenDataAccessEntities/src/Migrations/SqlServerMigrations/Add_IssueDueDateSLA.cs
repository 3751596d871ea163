/*
 * Renames a column of the Issue table in the SQL Server schema tied to MSSQLEntityContext, and
 * Down reverses that rename.
 */
#nullable disable

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260813094206_Add_IssueDueDateSLA")]
    public partial class Add_IssueDueDateSLA : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // A rename keeps each row's stored value, so existing DueDateManual data carries over
            // under the new name instead of being dropped.
            migrationBuilder.RenameColumn(
                name: "DueDateManual",
                table: "Issue",
                newName: "DueDateSLA");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Mirrors Up with the names swapped, so rolling back restores the old column name and
            // keeps its data.
            migrationBuilder.RenameColumn(
                name: "DueDateSLA",
                table: "Issue",
                newName: "DueDateManual");
        }
    }
}
