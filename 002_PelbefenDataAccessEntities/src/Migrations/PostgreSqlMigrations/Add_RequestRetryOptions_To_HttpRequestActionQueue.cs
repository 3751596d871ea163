/*
 * An Entity Framework Core migration for the PostgreSQL context that adds four required retry and
 * timeout columns to the HttpRequestActionQueue table in Up and removes them in Down. Up and Down
 * must stay mirror images so that rolling back leaves the table schema as it was before.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations {
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260727083659_Add_RequestRetryOptions_To_HttpRequestActionQueue")]
    public partial class Add_RequestRetryOptions_To_HttpRequestActionQueue : Migration {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder) {
            // Because the column is NOT NULL, rows already in the table need a value, so each
            // existing row receives 0.
            migrationBuilder.AddColumn<int>(
                name: "MaxRetryCount",
                table: "HttpRequestActionQueue",
                type: "integer",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<int>(
                name: "RequestTimeoutSeconds",
                table: "HttpRequestActionQueue",
                type: "integer",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<int>(
                name: "RetryIntervalSeconds",
                table: "HttpRequestActionQueue",
                type: "integer",
                nullable: false,
                defaultValue: 0);

            // Existing rows receive false, matching the zero defaults of the integer columns
            // above.
            migrationBuilder.AddColumn<bool>(
                name: "RetryOnError",
                table: "HttpRequestActionQueue",
                type: "boolean",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder) {
            // Dropping discards any stored values, and re-running Up later restores only the
            // defaults, not the earlier data.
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
