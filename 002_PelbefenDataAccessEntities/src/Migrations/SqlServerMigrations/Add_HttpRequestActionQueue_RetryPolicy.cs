/*
 * EF Core migration for SQL Server that adds three nullable or defaulted columns to the
 * HttpRequestActionQueue table in Up and drops the same three in Down. Running Down discards
 * whatever values those columns hold.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260728095755_Add_HttpRequestActionQueue_RetryPolicy")]
    public partial class Add_HttpRequestActionQueue_RetryPolicy : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so rows already in the table get NULL here and need no backfill.
            migrationBuilder.AddColumn<DateTime>(
                name: "NextExecutionDate",
                table: "HttpRequestActionQueue",
                type: "datetime2",
                nullable: true);

            // The column is non-nullable, so the default is what lets existing rows be altered:
            // each gets 0.
            migrationBuilder.AddColumn<int>(
                name: "RetryCount",
                table: "HttpRequestActionQueue",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // Stored as unbounded nvarchar and nullable; nothing here fixes the text format of its
            // contents.
            migrationBuilder.AddColumn<string>(
                name: "RetryForStatuses",
                table: "HttpRequestActionQueue",
                type: "nvarchar(max)",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down removes exactly the three columns Up added, so Up followed by Down leaves the
            // table schema unchanged.
            migrationBuilder.DropColumn(
                name: "NextExecutionDate",
                table: "HttpRequestActionQueue");

            migrationBuilder.DropColumn(
                name: "RetryCount",
                table: "HttpRequestActionQueue");

            migrationBuilder.DropColumn(
                name: "RetryForStatuses",
                table: "HttpRequestActionQueue");
        }
    }
}
