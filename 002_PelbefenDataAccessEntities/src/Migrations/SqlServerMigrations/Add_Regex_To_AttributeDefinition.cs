/*
 * Entity Framework Core migration for the SQL Server context that renames a column on
 * AgentTaskPathNode to ContinueOnError and adds an optional Regex text column to
 * AttributeDefinition, with Down undoing both steps in reverse order.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260331121133_Add_Regex_To_AttributeDefinition")]
    public partial class Add_Regex_To_AttributeDefinition : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Renaming rather than dropping and re-adding keeps each row's stored value.
            migrationBuilder.RenameColumn(
                name: "ContinueOnRrror",
                table: "AgentTaskPathNode",
                newName: "ContinueOnError");

            // Nullable, so existing rows get NULL and no default value is needed.
            migrationBuilder.AddColumn<string>(
                name: "Regex",
                table: "AttributeDefinition",
                type: "nvarchar(4000)",
                maxLength: 4000,
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any Regex values saved since Up ran.
            migrationBuilder.DropColumn(
                name: "Regex",
                table: "AttributeDefinition");

            // Restores the column name that Up replaced, keeping its data.
            migrationBuilder.RenameColumn(
                name: "ContinueOnError",
                table: "AgentTaskPathNode",
                newName: "ContinueOnRrror");
        }
    }
}
