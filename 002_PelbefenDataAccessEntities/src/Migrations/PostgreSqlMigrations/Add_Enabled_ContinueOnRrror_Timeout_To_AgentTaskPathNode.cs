/*
 * Entity Framework Core migration for the PostgreSQL context that adds three non-nullable columns
 * to the AgentTaskPathNode table in Up and drops the same three in Down, so applying and then
 * reverting it leaves the table as it was.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260331104314_Add_Enabled_ContinueOnRrror_Timeout_To_AgentTaskPathNode")]
    public partial class Add_Enabled_ContinueOnRrror_Timeout_To_AgentTaskPathNode : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so the default is what fills every existing row when the
            // column is added; here existing rows get false.
            migrationBuilder.AddColumn<bool>(
                name: "ContinueOnRrror",
                table: "AgentTaskPathNode",
                type: "boolean",
                nullable: false,
                defaultValue: false);

            // Unlike the other two columns, existing rows get true here.
            migrationBuilder.AddColumn<bool>(
                name: "Enabled",
                table: "AgentTaskPathNode",
                type: "boolean",
                nullable: false,
                defaultValue: true);

            // Existing rows get 0.
            migrationBuilder.AddColumn<int>(
                name: "Timeout",
                table: "AgentTaskPathNode",
                type: "integer",
                nullable: false,
                defaultValue: 0);
        }

        /// <summary>
        /// Dropping the columns discards their stored values, so re-applying Up afterwards resets
        /// every row to the defaults above.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "ContinueOnRrror",
                table: "AgentTaskPathNode");

            migrationBuilder.DropColumn(
                name: "Enabled",
                table: "AgentTaskPathNode");

            migrationBuilder.DropColumn(
                name: "Timeout",
                table: "AgentTaskPathNode");
        }
    }
}
