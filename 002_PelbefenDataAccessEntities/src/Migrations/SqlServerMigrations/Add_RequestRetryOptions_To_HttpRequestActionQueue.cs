/*
 * Schema migration for the SQL Server entity context that adds four non-nullable retry and timeout
 * settings columns to the HttpRequestActionQueue table. Up adds the three int columns and the bool
 * column, each with a default value, and Down drops the same four columns to return the table to
 * its earlier shape.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260727083200_Add_RequestRetryOptions_To_HttpRequestActionQueue")]
    public partial class Add_RequestRetryOptions_To_HttpRequestActionQueue : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is NOT NULL, so rows already in the table need a value; defaultValue
            // gives each of them 0.
            migrationBuilder.AddColumn<int>(
                name: "MaxRetryCount",
                table: "HttpRequestActionQueue",
                type: "int",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<int>(
                name: "RequestTimeoutSeconds",
                table: "HttpRequestActionQueue",
                type: "int",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<int>(
                name: "RetryIntervalSeconds",
                table: "HttpRequestActionQueue",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // The bool maps to a SQL Server bit column, and existing rows get false.
            migrationBuilder.AddColumn<bool>(
                name: "RetryOnError",
                table: "HttpRequestActionQueue",
                type: "bit",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping these columns discards any values stored in them, so undoing this migration
            // loses that data.
            migrationBuilder.DropColumn(
                name: "MaxRetryCount",
                table: "HttpRequestActionQueue");

            migrationBuilder.DropColumn(
                name: "RequestTimeoutSeconds",
                table: "HttpRequestActionQueue");

            migrationBuilder.DropColumn(
                name: "RetryIntervalSeconds",
                table: "HttpRequestActionQueue");

            migrationBuilder.DropColumn(
                name: "RetryOnError",
                table: "HttpRequestActionQueue");
        }
    }
}
