/*
 * EF Core migration for SQL Server that adds a non-nullable boolean column named
 * IsDeviceTypeSpecifiedByUser to the NetworkHost table on upgrade and drops it on downgrade.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260622102019_NetworkHostEF_IsDeviceTypeSpecifiedByUser")]
    public partial class NetworkHostEF_IsDeviceTypeSpecifiedByUser : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The default fills existing rows with false, which SQL Server needs in order to add a
            // non-nullable column to a table that already holds rows.
            migrationBuilder.AddColumn<bool>(
                name: "IsDeviceTypeSpecifiedByUser",
                table: "NetworkHost",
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
				name: "IsDeviceTypeSpecifiedByUser",
				table: "NetworkHost");
		}
	}
}
