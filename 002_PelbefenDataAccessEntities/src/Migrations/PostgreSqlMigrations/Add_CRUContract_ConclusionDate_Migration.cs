/*
 * Moves the CRUContract table of the PostgreSQL context forward by renaming one column and adding
 * three new ones, and moves it back again. Down undoes Up in reverse order, so the schema returns
 * to its earlier shape.
 */
#nullable disable

using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260608085138_Add_CRUContract_ConclusionDate_Migration")]
    public partial class Add_CRUContract_ConclusionDate_Migration : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Renaming keeps each row's stored value, which from now on is read as EndDate.
            migrationBuilder.RenameColumn(
                name: "LastStatusChangeDate",
                table: "CRUContract",
                newName: "EndDate");

            // The column is nullable, so existing rows simply get NULL and need no default.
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

            // PeriodType is non-null, so existing rows are filled with 0.
            migrationBuilder.AddColumn<int>(
                name: "PeriodType",
                table: "CRUContract",
                type: "integer",
                nullable: false,
                defaultValue: 0);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the added columns on rollback discards any data written to them.
            migrationBuilder.DropColumn(
                name: "ConclusionDateEnd",
                table: "CRUContract");

            migrationBuilder.DropColumn(
                name: "ConclusionDateStart",
                table: "CRUContract");

            migrationBuilder.DropColumn(
                name: "PeriodType",
                table: "CRUContract");

            // The rename comes last and keeps each row's values under the old name.
            migrationBuilder.RenameColumn(
                name: "EndDate",
                table: "CRUContract",
                newName: "LastStatusChangeDate");
        }
    }
}
