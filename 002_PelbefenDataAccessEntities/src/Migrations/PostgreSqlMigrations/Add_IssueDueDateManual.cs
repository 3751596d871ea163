/*
 * Adds a nullable DueDateManual timestamp column to the Issue table for the PostgreSQL context,
 * and removes it on rollback.
 */
#nullable disable
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260813062717_Add_IssueDueDateManual")]
    /// <inheritdoc />
    public partial class Add_IssueDueDateManual : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing Issue rows get no value; "timestamp without time zone" stores
            // no offset.
            migrationBuilder.AddColumn<DateTime>(
                name: "DueDateManual",
                table: "Issue",
                type: "timestamp without time zone",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any DueDateManual values already saved.
            migrationBuilder.DropColumn(
                name: "DueDateManual",
                table: "Issue");
        }
    }
}
