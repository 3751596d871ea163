/*
 * Entity Framework Core migration for PostgreSQL that records cancellation on Issue: it adds two
 * nullable columns and links CanceledById to Person.Id through an indexed foreign key. Down undoes
 * these steps in reverse order.
 */
#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    using System;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;

    using NpgsqlTypes;

    using Pelbefen.DataAccess.Entities.Models;

    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260929105818_Add_IssueCancel_To_Issue")]
    public partial class Add_IssueCancel_To_Issue : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing Issue rows get null and need no default value.
            migrationBuilder.AddColumn<Guid>(
                name: "CanceledById",
                table: "Issue",
                type: "uuid",
                nullable: true);

            // This column type stores no time zone offset.
            migrationBuilder.AddColumn<DateTime>(
                name: "CanceledDate",
                table: "Issue",
                type: "timestamp without time zone",
                nullable: true);

            // Indexes the foreign key column so that lookups and joins by canceler do not scan the
            // whole table.
            migrationBuilder.CreateIndex(
                name: "IX_Issue_CanceledById",
                table: "Issue",
                column: "CanceledById");

            // No onDelete is given, so the default NoAction applies and deleting a referenced
            // Person fails.
            migrationBuilder.AddForeignKey(
                name: "FK_Issue_Person_CanceledById",
                table: "Issue",
                column: "CanceledById",
                principalTable: "Person",
                principalColumn: "Id");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The constraint depends on the column, so it must go before the column is dropped.
            migrationBuilder.DropForeignKey(
                name: "FK_Issue_Person_CanceledById",
                table: "Issue");

            migrationBuilder.DropIndex(
                name: "IX_Issue_CanceledById",
                table: "Issue");

            migrationBuilder.DropColumn(
                name: "CanceledById",
                table: "Issue");

            // Rolling back discards any cancellation data held in both columns.
            migrationBuilder.DropColumn(
                name: "CanceledDate",
                table: "Issue");
        }
    }
}
