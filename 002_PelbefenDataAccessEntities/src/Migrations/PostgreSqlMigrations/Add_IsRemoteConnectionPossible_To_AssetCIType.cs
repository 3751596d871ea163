/*
 * Adds a non-nullable boolean IsRemoteConnectionPossible column to the PostgreSQL AssetCIType
 * table in Up and removes it in Down.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260504090732_Add_IsRemoteConnectionPossible_To_AssetCIType")]
    public partial class Add_IsRemoteConnectionPossible_To_AssetCIType : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The false default fills rows that already exist, which a NOT NULL column needs when
            // the table holds data.
            migrationBuilder.AddColumn<bool>(
                name: "IsRemoteConnectionPossible",
                table: "AssetCIType",
                type: "boolean",
                nullable: false,
                defaultValue: false);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column loses every stored value, so re-running Up sets all rows back to
            // false.
            migrationBuilder.DropColumn(
                name: "IsRemoteConnectionPossible",
                table: "AssetCIType");
        }
    }
}
