/*
 * An Entity Framework Core migration for SQL Server that adds a required boolean column to the
 * AssetCIType table in Up and removes it again in Down.
 */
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
            // The column is not nullable, so the default of false fills rows that already exist
            // and lets the column be added to a table that holds data.
            migrationBuilder.AddColumn<bool>(
                name: "IsRemoteConnectionPossible",
                table: "AssetCIType",
                type: "bit",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column loses its stored values, so applying Up again sets every row
            // back to false.
            migrationBuilder.DropColumn(
                name: "IsRemoteConnectionPossible",
                table: "AssetCIType");
        }
    }
}
