/*
 * An EF Core migration that adds a non-nullable bit column named PeriodicCheckEnabled to the
 * WorkflowConditionCheckQueue and WorkflowCondition tables, with existing rows set to false. Down
 * drops both columns again.
 */
using Microsoft.Data.SqlClient.Server;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using NetTopologySuite.Geometries;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
#pragma warning disable CA1814

    /// <inheritdoc />
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260319135220_Add_PeriodicCheckEnabled_To_WorkflowConditions")]
    public partial class Add_PeriodicCheckEnabled_To_WorkflowConditions : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The default is what lets SQL Server add a NOT NULL column to a table that already
            // has rows, so every existing queue row reads false.
            migrationBuilder.AddColumn<bool>(
                name: "PeriodicCheckEnabled",
                table: "WorkflowConditionCheckQueue",
                type: "bit",
                nullable: false,
                defaultValue: false);

            // The same column and default go on WorkflowCondition, so existing conditions start
            // with the flag off.
            migrationBuilder.AddColumn<bool>(
                name: "PeriodicCheckEnabled",
                table: "WorkflowCondition",
                type: "bit",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards any flag values stored in either table; they are not restored
            // if Up runs again.
            migrationBuilder.DropColumn(
                name: "PeriodicCheckEnabled",
                table: "WorkflowConditionCheckQueue");

            migrationBuilder.DropColumn(
                name: "PeriodicCheckEnabled",
                table: "WorkflowCondition");
        }
    }
}
