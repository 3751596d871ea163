/*
 * Splits the Person table's agent flag in two: Up renames the existing column so its values carry
 * over and adds a second non-null bit column, and Down undoes both steps in reverse order.
 */
#nullable disable

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260916091435_Person_IsAgentServiceDesk_IsAgentManagement")]
    public partial class Person_IsAgentServiceDesk_IsAgentManagement : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // A rename rather than drop-and-add keeps each row's existing agent value.
            migrationBuilder.RenameColumn(
                name: "IsAgent",
                table: "Person",
                newName: "IsAgentServiceDesk");

            // The default of false lets existing rows receive a value, which a non-null column
            // requires.
            migrationBuilder.AddColumn<bool>(
                name: "IsAgentManagement",
                table: "Person",
                type: "bit",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Any IsAgentManagement values are lost on rollback; only the renamed column's data
            // survives.
            migrationBuilder.DropColumn(
                name: "IsAgentManagement",
                table: "Person");

            migrationBuilder.RenameColumn(
                name: "IsAgentServiceDesk",
                table: "Person",
                newName: "IsAgent");
        }
    }
}
