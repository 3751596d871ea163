/*
 * Entity Framework Core migration for the PostgreSQL context: Up adds three nullable device-type
 * recognition columns to the NetworkHost table, and Down drops the same three, leaving the table
 * as before Up. Because every column is nullable, existing rows just get NULL and no default value
 * is needed.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260612094241_NetworkHost_DeviceTypeRecognition")]
    public partial class NetworkHost_DeviceTypeRecognition : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Plain "numeric" has no precision or scale, so PostgreSQL keeps decimal values as
            // written, without rounding.
            migrationBuilder.AddColumn<decimal>(
                name: "DeviceTypeConfidencePercent",
                table: "NetworkHost",
                type: "numeric",
                nullable: true);

            migrationBuilder.AddColumn<int>(
                name: "DeviceTypeRecognitionMethod",
                table: "NetworkHost",
                type: "integer",
                nullable: true);

            // "timestamp without time zone" stores no offset, so all readers and writers must
            // agree on which zone the values mean.
            migrationBuilder.AddColumn<System.DateTime>(
                name: "DeviceTypeRecognizedAt",
                table: "NetworkHost",
                type: "timestamp without time zone",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the columns discards any values stored in them, so rolling back loses that
            // data.
            migrationBuilder.DropColumn(
                name: "DeviceTypeConfidencePercent",
                table: "NetworkHost");

            migrationBuilder.DropColumn(
                name: "DeviceTypeRecognitionMethod",
                table: "NetworkHost");

            migrationBuilder.DropColumn(
                name: "DeviceTypeRecognizedAt",
                table: "NetworkHost");
        }
    }
}
