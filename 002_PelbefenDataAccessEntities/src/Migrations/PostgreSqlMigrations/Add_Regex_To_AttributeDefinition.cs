/*
 * Changes the PostgreSQL schema in one step: Up renames the ContinueOnRrror column of
 * AgentTaskPathNode to ContinueOnError and adds a nullable Regex column to AttributeDefinition,
 * and Down undoes both in reverse order.
 */
#nullable disable

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260331121413_Add_Regex_To_AttributeDefinition")]
    public partial class Add_Regex_To_AttributeDefinition : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // A rename keeps the column's existing values, which a drop and re-add would lose.
            migrationBuilder.RenameColumn(
                name: "ContinueOnRrror",
                table: "AgentTaskPathNode",
                newName: "ContinueOnError");

            // Nullable, so existing AttributeDefinition rows need no default value; strings longer
            // than 4000 characters are rejected by the column type.
            migrationBuilder.AddColumn<string>(
                name: "Regex",
                table: "AttributeDefinition",
                type: "character varying(4000)",
                maxLength: 4000,
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every stored Regex value.
            migrationBuilder.DropColumn(
                name: "Regex",
                table: "AttributeDefinition");

            migrationBuilder.RenameColumn(
                name: "ContinueOnError",
                table: "AgentTaskPathNode",
                newName: "ContinueOnRrror");
        }
    }
}
