/*
 * Reshapes the SQL Server CRUContract table. Up renames LastStatusChangeDate to EndDate, then adds
 * two nullable date columns and a required int column. Down undoes these steps in reverse order.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260608084847_Add_CRUContract_ConclusionDate_Migration")]
    public partial class Add_CRUContract_ConclusionDate_Migration : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Renaming keeps each row's stored date, now under the new name.
            migrationBuilder.RenameColumn(
                name: "LastStatusChangeDate",
                table: "CRUContract",
                newName: "EndDate");

            // Nullable, so existing rows need no value and read as null.
            migrationBuilder.AddColumn<DateOnly>(
                name: "ConclusionDateEnd",
                table: "CRUContract",
                type: "date",
                nullable: true);

            migrationBuilder.AddColumn<DateOnly>(
                name: "ConclusionDateStart",
                table: "CRUContract",
                type: "date",
                nullable: true);

            // A non-nullable column needs a default so existing rows can be filled; each of them
            // gets 0.
            migrationBuilder.AddColumn<int>(
                name: "PeriodType",
                table: "CRUContract",
                type: "int",
                nullable: false,
                defaultValue: 0);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping discards any conclusion dates written after Up ran.
            migrationBuilder.DropColumn(
                name: "ConclusionDateEnd",
                table: "CRUContract");

            migrationBuilder.DropColumn(
                name: "ConclusionDateStart",
                table: "CRUContract");

            migrationBuilder.DropColumn(
                name: "PeriodType",
                table: "CRUContract");

            // The rename runs last, mirroring Up's first step, so EndDate values return under the
            // old name.
            migrationBuilder.RenameColumn(
                name: "EndDate",
                table: "CRUContract",
                newName: "LastStatusChangeDate");
        }
    }
}
