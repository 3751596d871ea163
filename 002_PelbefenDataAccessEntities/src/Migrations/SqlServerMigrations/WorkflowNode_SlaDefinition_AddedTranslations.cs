/*
 * Renames the Name and Description columns of the WorkflowNode and SLADefinition tables to NameOld
 * and DescriptionOld, keeping their data, and Down renames them back. Entity Framework Core runs
 * it against the SQL Server context named in the DbContext attribute.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260603095951_WorkflowNode_SlaDefinition_AddedTranslations")]
    public partial class WorkflowNode_SlaDefinition_AddedTranslations : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Renaming instead of dropping and re-adding keeps every row's value; on SQL Server
            // this becomes an sp_rename call.
            migrationBuilder.RenameColumn(
                name: "Name",
                table: "WorkflowNode",
                newName: "NameOld");

            migrationBuilder.RenameColumn(
                name: "Description",
                table: "WorkflowNode",
                newName: "DescriptionOld");

            // SLADefinition gets the same two renames; no rename here collides with another, so
            // their order does not matter.
            migrationBuilder.RenameColumn(
                name: "Name",
                table: "SLADefinition",
                newName: "NameOld");

            migrationBuilder.RenameColumn(
                name: "Description",
                table: "SLADefinition",
                newName: "DescriptionOld");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down mirrors Up column for column, so Up followed by Down restores the original
            // column names with data intact.
            migrationBuilder.RenameColumn(
                name: "NameOld",
                table: "WorkflowNode",
                newName: "Name");

            migrationBuilder.RenameColumn(
                name: "DescriptionOld",
                table: "WorkflowNode",
                newName: "Description");

            migrationBuilder.RenameColumn(
                name: "NameOld",
                table: "SLADefinition",
                newName: "Name");

            migrationBuilder.RenameColumn(
                name: "DescriptionOld",
                table: "SLADefinition",
                newName: "Description");
        }
    }
}
