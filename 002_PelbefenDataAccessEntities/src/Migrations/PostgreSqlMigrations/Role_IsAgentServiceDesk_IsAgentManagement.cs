/*
 * Migrates the PostgreSQL Role table from a single IsAgent flag to two flags: Up renames IsAgent
 * to IsAgentServiceDesk and adds IsAgentManagement, and Down undoes both steps in reverse order.
 */
#pragma warning disable CA1861

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260915113016_Role_IsAgentServiceDesk_IsAgentManagement")]
    public partial class Role_IsAgentServiceDesk_IsAgentManagement : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        /// <inheritdoc />
        protected override void Up(Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
            // Renaming keeps the stored values, so roles that had IsAgent set keep it under the
            // new name.
            migrationBuilder.RenameColumn(
                name: "IsAgent",
                table: "Role",
                newName: "IsAgentServiceDesk");

            // The false default fills existing rows, which a non-nullable column needs.
            migrationBuilder.AddColumn<bool>(
                name: "IsAgentManagement",
                table: "Role",
                type: "boolean",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
            // Dropping loses every IsAgentManagement value set since Up ran.
            migrationBuilder.DropColumn(
                name: "IsAgentManagement",
                table: "Role");

            migrationBuilder.RenameColumn(
                name: "IsAgentServiceDesk",
                table: "Role",
                newName: "IsAgent");
        }
    }
}
