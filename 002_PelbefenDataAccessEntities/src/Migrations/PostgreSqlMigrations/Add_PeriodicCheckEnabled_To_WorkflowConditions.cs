/*
 * EF Core migration for the PostgreSQL context that adds a non-null boolean PeriodicCheckEnabled
 * column to both WorkflowConditionCheckQueue and WorkflowCondition, and drops both columns again
 * on rollback.
 */
namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;
    using Pelbefen.DataAccess.Entities.Models;

    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260319135334_Add_PeriodicCheckEnabled_To_WorkflowConditions")]
    public partial class Add_PeriodicCheckEnabled_To_WorkflowConditions : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The default of false fills existing rows: the column is non-nullable, so without a
            // default, adding it to a table that already has rows would fail.
            migrationBuilder.AddColumn<bool>(
                name: "PeriodicCheckEnabled",
                table: "WorkflowConditionCheckQueue",
                type: "boolean",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "PeriodicCheckEnabled",
                table: "WorkflowCondition",
                type: "boolean",
                nullable: false,
                defaultValue: false);
        }

        /// <summary>
        /// Dropping the columns loses any values stored in them since Up ran, so a rollback
        /// restores the old schema but not those flags.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "PeriodicCheckEnabled",
                table: "WorkflowConditionCheckQueue");

            migrationBuilder.DropColumn(
                name: "PeriodicCheckEnabled",
                table: "WorkflowCondition");
        }
    }
}
