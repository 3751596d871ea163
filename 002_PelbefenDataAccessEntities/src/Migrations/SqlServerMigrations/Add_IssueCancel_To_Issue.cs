/*
 * Adds nullable cancellation fields to the Issue table in SQL Server, linking each cancellation to
 * a Person row. Up creates the two columns, then an index on the person column, then the foreign
 * key. Down removes them in the reverse order.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(global::Pelbefen.DataAccess.Entities.Models.MSSQLEntityContext))]
    [Migration("20260929105556_Add_IssueCancel_To_Issue")]
    public partial class Add_IssueCancel_To_Issue : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is nullable, so existing Issue rows get NULL and need no default value.
            migrationBuilder.AddColumn<Guid>(
                name: "CanceledById",
                table: "Issue",
                type: "uniqueidentifier",
                nullable: true);

            migrationBuilder.AddColumn<DateTime>(
                name: "CanceledDate",
                table: "Issue",
                type: "datetime2",
                nullable: true);

            // The index covers the foreign key column, so lookups and joins from Person to its
            // issues by canceler can use it.
            migrationBuilder.CreateIndex(
                name: "IX_Issue_CanceledById",
                table: "Issue",
                column: "CanceledById");

            // NoAction makes SQL Server reject deleting or changing a Person Id that an issue
            // still references, instead of cascading.
            migrationBuilder.AddForeignKey(
                name: "FK_Issue_Person_CanceledById",
                table: "Issue",
                column: "CanceledById",
                principalTable: "Person",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction,
                onUpdate: ReferentialAction.NoAction);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The key and index go first because SQL Server refuses to drop a column that a
            // constraint or index still uses.
            migrationBuilder.DropForeignKey(
                name: "FK_Issue_Person_CanceledById",
                table: "Issue");

            migrationBuilder.DropIndex(
                name: "IX_Issue_CanceledById",
                table: "Issue");

            migrationBuilder.DropColumn(
                name: "CanceledById",
                table: "Issue");

            migrationBuilder.DropColumn(
                name: "CanceledDate",
                table: "Issue");
        }
    }
}
