/*
 * Schema change for the SQL Server context: Up adds an optional VlanId text column to the VNetwork
 * table, and Down removes it again.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260507134115_VNetwork_VlanId")]
    public partial class VNetwork_VlanId : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable means existing VNetwork rows receive NULL, so no default value is needed.
            // Values longer than 255 characters are rejected.
            migrationBuilder.AddColumn<string>(
                name: "VlanId",
                table: "VNetwork",
                type: "nvarchar(255)",
                maxLength: 255,
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards any VlanId values stored since Up ran.
            migrationBuilder.DropColumn(
                name: "VlanId",
                table: "VNetwork");
        }
    }
}
