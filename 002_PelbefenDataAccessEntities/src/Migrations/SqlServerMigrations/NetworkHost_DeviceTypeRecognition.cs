/*
 * EF Core migration for the SQL Server context that adds three nullable columns to the NetworkHost
 * table, holding a device type confidence value, a recognition method code and a recognition time.
 * Down drops the same three columns, undoing Up.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260612094013_NetworkHost_DeviceTypeRecognition")]
    public partial class NetworkHost_DeviceTypeRecognition : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The decimal(18,2) type keeps two digits after the point. Because the column is
            // nullable, existing rows get NULL and no default value is needed.
            migrationBuilder.AddColumn<decimal>(
                name: "DeviceTypeConfidencePercent",
                table: "NetworkHost",
                type: "decimal(18,2)",
                nullable: true);

            // This is a plain int column, so any mapping of its values is left to the model code.
            migrationBuilder.AddColumn<int>(
                name: "DeviceTypeRecognitionMethod",
                table: "NetworkHost",
                type: "int",
                nullable: true);

            // The datetime2 type stores no time zone offset.
            migrationBuilder.AddColumn<DateTime>(
                name: "DeviceTypeRecognizedAt",
                table: "NetworkHost",
                type: "datetime2",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping these columns permanently discards any values written to them since Up ran.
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
