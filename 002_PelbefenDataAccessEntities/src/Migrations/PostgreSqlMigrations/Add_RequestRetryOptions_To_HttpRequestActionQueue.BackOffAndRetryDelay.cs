/*
 * Adds four non-nullable retry and error-handling columns to the app.HttpRequestActionQueue
 * PostgreSQL table, and drops them again on rollback. The attributes tie the migration to
 * PostgreSQLEntityContext and give it the id EF Core uses to order and record applied migrations.
 * Down reverses every column that Up adds.
 */
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations;

[DbContext(typeof(PostgreSQLEntityContext))]
[Migration("20260727083659_Add_RequestRetryOptions_To_HttpRequestActionQueue")]
public partial class Add_RequestRetryOptions_To_HttpRequestActionQueue : Migration {
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder) {
        // The column is NOT NULL, so existing rows need a default. Without one, PostgreSQL would
        // reject the add on a non-empty table.
        migrationBuilder.AddColumn<bool>(
            name: "EnableBackOffOnFailure",
            schema: "app",
            table: "HttpRequestActionQueue",
            type: "boolean",
            nullable: false,
            defaultValue: false);

        migrationBuilder.AddColumn<int>(
            name: "MaxRetries",
            schema: "app",
            table: "HttpRequestActionQueue",
            type: "integer",
            nullable: false,
            defaultValue: 0);

        // The delay is stored as a 32-bit integer, so it can be at most 2147483647 ms, about 24.8
        // days.
        migrationBuilder.AddColumn<int>(
            name: "RetryDelayMilliseconds",
            schema: "app",
            table: "HttpRequestActionQueue",
            type: "integer",
            nullable: false,
            defaultValue: 0);

        migrationBuilder.AddColumn<bool>(
            name: "WriteErrorToQueue",
            schema: "app",
            table: "HttpRequestActionQueue",
            type: "boolean",
            nullable: false,
            defaultValue: false);
    }

    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder) {
        // Dropping the columns discards their stored values. Re-applying Up afterwards refills
        // rows only with the defaults false and 0.
        migrationBuilder.DropColumn(
            name: "EnableBackOffOnFailure",
            schema: "app",
            table: "HttpRequestActionQueue");

        migrationBuilder.DropColumn(
            name: "MaxRetries",
            schema: "app",
            table: "HttpRequestActionQueue");

        migrationBuilder.DropColumn(
            name: "RetryDelayMilliseconds",
            schema: "app",
            table: "HttpRequestActionQueue");

        migrationBuilder.DropColumn(
            name: "WriteErrorToQueue",
            schema: "app",
            table: "HttpRequestActionQueue");
    }
}
