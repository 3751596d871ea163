/*
 * Entity Framework Core migration for the PostgreSQL context that adds a nullable
 * RegistrationPasswordHash column to the Agent table, and removes it on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260806093501_Agent_AddedRegistrationPasswordHash")]
    public partial class Agent_AddedRegistrationPasswordHash : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing Agent rows need no default and hold null until written; the
            // 255 limit appears in both type and maxLength.
            migrationBuilder.AddColumn<string>(
                name: "RegistrationPasswordHash",
                table: "Agent",
                type: "character varying(255)",
                maxLength: 255,
                nullable: true
                );
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every stored hash; reapplying Up restores only an empty
            // column.
            migrationBuilder.DropColumn(
                name: "RegistrationPasswordHash",
                table: "Agent"
                );
        }
    }
}
