/*
 * Adds three non-nullable columns to the SQL Server AgentTaskPathNode table through Entity
 * Framework Core, and Down removes the same three on rollback. Because the columns are
 * non-nullable, each default value is written into rows that already exist.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260331103929_Add_Enabled_ContinueOnRrror_Timeout_To_AgentTaskPathNode")]
    public partial class Add_Enabled_ContinueOnRrror_Timeout_To_AgentTaskPathNode : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing rows get false here.
            migrationBuilder.AddColumn<bool>(
                name: "ContinueOnRrror",
                table: "AgentTaskPathNode",
                type: "bit",
                nullable: false,
                defaultValue: false);

            // Existing rows get true, unlike ContinueOnRrror, which defaults to false.
            migrationBuilder.AddColumn<bool>(
                name: "Enabled",
                table: "AgentTaskPathNode",
                type: "bit",
                nullable: false,
                defaultValue: true);

            // Existing rows get 0, and this code gives no unit for the value.
            migrationBuilder.AddColumn<int>(
                name: "Timeout",
                table: "AgentTaskPathNode",
                type: "int",
                nullable: false,
                defaultValue: 0);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping a column discards whatever values it held, so rolling back loses those
            // settings.
            migrationBuilder.DropColumn(
                name: "ContinueOnRrror",
                table: "AgentTaskPathNode");

            migrationBuilder.DropColumn(
                name: "Enabled",
                table: "AgentTaskPathNode");

            // Timeout is the last of the three columns from Up, so the table ends with its earlier
            // shape.
            migrationBuilder.DropColumn(
                name: "Timeout",
                table: "AgentTaskPathNode");
        }
    }
}
