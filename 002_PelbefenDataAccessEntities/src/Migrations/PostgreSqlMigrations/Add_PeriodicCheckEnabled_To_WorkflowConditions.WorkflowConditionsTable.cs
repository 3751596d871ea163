/*
 * Adds a non-nullable boolean PeriodicCheckEnabled column to the WorkflowConditions table for the
 * PostgreSQL context, and drops it again when the migration is rolled back.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Metadata;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(Pelbefen.DataAccess.Entities.Models.PostgreSQLEntityContext))]
    [Migration("20260319135334_Add_PeriodicCheckEnabled_To_WorkflowConditions")]
    public partial class Add_PeriodicCheckEnabled_To_WorkflowConditions : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The false default fills the new column for every existing row, which a non-nullable
            // column added to a populated table needs.
            migrationBuilder.AddColumn<bool>(
                name: "PeriodicCheckEnabled",
                table: "WorkflowConditions",
                type: "boolean",
                nullable: false,
                defaultValue: false)
                .Annotation("Description", "Whether this condition should be actively periodically evaluated by the SDS background triggers.");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards its stored values, so rolling back and reapplying
            // resets every row to false.
            migrationBuilder.DropColumn(
                name: "PeriodicCheckEnabled",
                table: "WorkflowConditions");
        }
    }
}
