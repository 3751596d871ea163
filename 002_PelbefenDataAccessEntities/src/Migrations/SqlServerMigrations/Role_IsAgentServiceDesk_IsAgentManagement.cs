/*
 * Changes the Role table: Up renames the IsAgent bit column to IsAgentServiceDesk and adds a
 * non-null IsAgentManagement bit column, and Down reverses both steps in the opposite order.
 */
using Microsoft.EntityFrameworkCore.Migrations;

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations;

/// <inheritdoc />
[Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(Pelbefen.DataAccess.Entities.Models.MSSQLEntityContext))]
[Migration("20260915112250_Role_IsAgentServiceDesk_IsAgentManagement")]
public partial class Role_IsAgentServiceDesk_IsAgentManagement : Migration
{
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // A rename keeps each row's existing flag value.
        migrationBuilder.RenameColumn(
            name: "IsAgent",
            table: "Role",
            newName: "IsAgentServiceDesk");

        // The false default fills existing rows so the non-null constraint can hold.
        migrationBuilder.AddColumn<bool>(
            name: "IsAgentManagement",
            table: "Role",
            type: "bit",
            nullable: false,
            defaultValue: false);
    }

    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // Any IsAgentManagement values are lost when this column is dropped.
        migrationBuilder.DropColumn(
            name: "IsAgentManagement",
            table: "Role");

        // Restores the original column name with its values kept.
        migrationBuilder.RenameColumn(
            name: "IsAgentServiceDesk",
            table: "Role",
            newName: "IsAgent");
    }
}
