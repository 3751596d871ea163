/*
 * An Entity Framework Core migration for the SQL Server context that adds a required boolean
 * column IsDeviceTypeSpecifiedByUser to dbo.NetworkHosts in Up and removes it in Down.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260622102019_NetworkHostEF_IsDeviceTypeSpecifiedByUser")]
    public partial class NetworkHostEF_IsDeviceTypeSpecifiedByUser : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is NOT NULL, so the false default fills every existing row; without it
            // SQL Server would reject the change on a non-empty table.
            migrationBuilder.AddColumn<bool>(
                name: "IsDeviceTypeSpecifiedByUser",
                schema: "dbo",
                table: "NetworkHosts",
                type: "bit",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards its stored values, so rolling back and reapplying
            // resets every row to false.
            migrationBuilder.DropColumn(
                name: "IsDeviceTypeSpecifiedByUser",
                schema: "dbo",
                table: "NetworkHosts");
        }
    }
}
