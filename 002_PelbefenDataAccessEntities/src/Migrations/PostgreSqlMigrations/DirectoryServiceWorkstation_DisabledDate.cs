/*
 * Adds a nullable "DisabledDate" column to the "dir.directory_service_workstations" table of the
 * PostgreSQL context, and removes it again when the migration is rolled back.
 */
#nullable enable
namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;
    using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
    using NpgsqlTypes;
    using Pelbefen.DataAccess.Entities.Models;
    using System;

    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260320115220_DirectoryServiceWorkstation_DisabledDate")]
    public partial class DirectoryServiceWorkstation_DisabledDate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is nullable, existing workstation rows get NULL and no default
            // value is needed; DateTimeOffset values are stored as "timestamp with time zone".
            migrationBuilder.AddColumn<DateTimeOffset>(
                name: "DisabledDate",
                schema: "dir",
                table: "directory_service_workstations",
                type: "timestamp with time zone",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column permanently discards any disabled dates already recorded, so a
            // rollback loses that data.
            migrationBuilder.DropColumn(
                name: "DisabledDate",
                schema: "dir",
                table: "directory_service_workstations");
        }
    }
}
