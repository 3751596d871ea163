/*
 * Migrates the PostgreSQL schema of the UserIdentity table: Up renames IsAgent to
 * IsAgentServiceDesk and adds a non-null boolean IsAgentManagement, and Down undoes both steps in
 * reverse order.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;


namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260916112544_UserIdentityEF_IsAgentServiceDesk_IsAgentManagement")]
    public partial class UserIdentityEF_IsAgentServiceDesk_IsAgentManagement : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // A rename rather than a drop and add keeps each row's existing flag value.
            migrationBuilder.RenameColumn(table: "UserIdentity", name: "IsAgent", newName: "IsAgentServiceDesk");
            // The false default gives existing rows a value, which the non-null constraint
            // requires.
            migrationBuilder.AddColumn<bool>(table: "UserIdentity", name: "IsAgentManagement", type: "boolean", nullable: false, defaultValue: false);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any IsAgentManagement values stored since Up ran.
            migrationBuilder.DropColumn(table: "UserIdentity", name: "IsAgentManagement");
            migrationBuilder.RenameColumn(table: "UserIdentity", name: "IsAgentServiceDesk", newName: "IsAgent");
        }
    }
}
