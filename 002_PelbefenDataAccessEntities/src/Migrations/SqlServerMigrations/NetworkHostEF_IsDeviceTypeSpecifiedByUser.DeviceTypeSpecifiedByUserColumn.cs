/*
 * Makes the same NetworkHosts column change for SQL Server, adding DeviceTypeSpecifiedByUser in Up
 * and dropping it in Down.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SQLServerMigrations
{
    /// <inheritdoc />
    public partial class NetworkHostEF_IsDeviceTypeSpecifiedByUser : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // SQL Server stores booleans as bit; nullable leaves existing rows NULL.
            migrationBuilder.AddColumn<bool>(
                name: "DeviceTypeSpecifiedByUser",
                table: "NetworkHosts",
                type: "bit",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards any stored values.
            migrationBuilder.DropColumn(
                name: "DeviceTypeSpecifiedByUser",
                table: "NetworkHosts");
        }
    }
}
