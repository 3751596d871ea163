/*
 * Adds a required boolean column IsRemoteConnectionPossible to the AssetCITypes table on SQL
 * Server, and drops it when the migration is reverted.
 */
#pragma warning disable CS1591

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260504090539_Add_IsRemoteConnectionPossible_To_AssetCIType")]
    public partial class Add_IsRemoteConnectionPossible_To_AssetCIType : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is NOT NULL, so the default of false fills existing rows; SQL Server
            // rejects adding such a column to a non-empty table without one.
            migrationBuilder.AddColumn<bool>(
                name: "IsRemoteConnectionPossible",
                table: "AssetCITypes",
                type: "bit",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards its stored values, so running Up again sets every row
            // back to false.
            migrationBuilder.DropColumn(
                name: "IsRemoteConnectionPossible",
                table: "AssetCITypes");
        }
    }
}
