/*
 * Entity Framework Core migration for PostgreSQL that adds three columns to the CRUContract table
 * and removes them on rollback. Up adds a nullable uuid, a required integer defaulting to 0, and a
 * nullable timestamp. Down drops the same three columns.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260619103103_Add_OxStatus_OxStatusChangeDate_AgreementId_To_CRUContract")]
    public partial class Add_OxStatus_OxStatusChangeDate_AgreementId_To_CRUContract : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing rows simply get NULL.
            migrationBuilder.AddColumn<Guid>(
                name: "AgreementId",
                table: "CRUContract",
                type: "uuid",
                nullable: true);

            // The column is required, so defaultValue 0 fills existing rows when it is added;
            // PostgreSQL refuses a NOT NULL column without a default on a non-empty table.
            migrationBuilder.AddColumn<int>(
                name: "OxStatus",
                table: "CRUContract",
                type: "integer",
                nullable: false,
                defaultValue: 0);

            // This type stores no zone or offset, so readers must agree on which zone the values
            // mean.
            migrationBuilder.AddColumn<DateTime>(
                name: "OxStatusChangeDate",
                table: "CRUContract",
                type: "timestamp without time zone",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping columns discards their stored values, so rolling back and reapplying loses
            // data.
            migrationBuilder.DropColumn(
                name: "AgreementId",
                table: "CRUContract");

            migrationBuilder.DropColumn(
                name: "OxStatus",
                table: "CRUContract");

            // Down can drop the columns in any order because none depends on another.
            migrationBuilder.DropColumn(
                name: "OxStatusChangeDate",
                table: "CRUContract");
        }
    }
}
