/*
 * Renames the Name and Description columns of the WorkflowNode and SLADefinition tables to NameOld
 * and DescriptionOld, and Down renames them back. The two methods are exact inverses, so running
 * Up then Down restores the original column names with their data intact.
 */
#nullable disable

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;
namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260603100048_WorkflowNode_SlaDefinition_AddedTranslations")]
    public partial class WorkflowNode_SlaDefinition_AddedTranslations : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // A rename keeps the stored values, unlike dropping and re-adding the column, so
            // existing names remain readable under NameOld.
            migrationBuilder.RenameColumn(
                name: "Name",
                table: "WorkflowNode",
                newName: "NameOld");

            migrationBuilder.RenameColumn(
                name: "Description",
                table: "WorkflowNode",
                newName: "DescriptionOld");

            // The SLADefinition renames repeat the WorkflowNode ones; no step depends on another,
            // so their order carries no meaning.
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
            // Down needs the Old-suffixed columns that Up created, and a rename fails if a column
            // named Name already exists on that table.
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
