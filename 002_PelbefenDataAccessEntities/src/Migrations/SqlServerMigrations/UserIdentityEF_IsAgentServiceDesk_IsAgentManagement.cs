/*
 * An Entity Framework Core migration for the SQL Server context that renames the UserIdentity
 * IsAgent flag to IsAgentServiceDesk and adds a separate IsAgentManagement flag, with Down undoing
 * both steps in reverse order.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    [DbContext(typeof(Models.MSSQLEntityContext))]
    [Migration("20260916112317_UserIdentityEF_IsAgentServiceDesk_IsAgentManagement")]
    public partial class UserIdentityEF_IsAgentServiceDesk_IsAgentManagement : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Renaming rather than dropping and re-adding keeps each row's existing agent value
            // under the new name.
            migrationBuilder.RenameColumn(
                name: "IsAgent",
                table: "UserIdentity",
                newName: "IsAgentServiceDesk");

            // The column is non-nullable, so existing rows need the default and start as false.
            migrationBuilder.AddColumn<bool>(
                name: "IsAgentManagement",
                table: "UserIdentity",
                type: "bit",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Any IsAgentManagement values are lost here.
            migrationBuilder.DropColumn(
                name: "IsAgentManagement",
                table: "UserIdentity");

            migrationBuilder.RenameColumn(
                name: "IsAgentServiceDesk",
                table: "UserIdentity",
                newName: "IsAgent");
        }
    }
}
