/*
 * Adds a nullable boolean DeviceTypeSpecifiedByUser column to NetworkHosts on PostgreSQL and drops
 * it on rollback; the attributes bind it to PostgreSQLEntityContext and set the identifier that
 * orders it among migrations.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260622102621_NetworkHostEF_IsDeviceTypeSpecifiedByUser")]
    public partial class NetworkHostEF_IsDeviceTypeSpecifiedByUser : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing rows get NULL without needing a default value.
            migrationBuilder.AddColumn<bool>(
                name: "DeviceTypeSpecifiedByUser",
                table: "NetworkHosts",
                type: "boolean",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Reverses Up; any values stored in the column are lost.
            migrationBuilder.DropColumn(
                name: "DeviceTypeSpecifiedByUser",
                table: "NetworkHosts");
        }
    }
}
