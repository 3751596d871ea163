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
            migrationBuilder.AddColumn<long>(
                name: "VlanId",
                table: "VirtualNetwork",
                type: "bigint",
                nullable: true,
                defaultValue: 0L);

            // Only rows with UniqueItem = 0 and a VlanId are checked. Among them, each project, VLAN,
            // configuration version and deletion state combination may appear once; rows whose
            // VlanId is NULL are left out.
            migrationBuilder.CreateIndex(
                name: "IX_VirtualNetwork_ProjectId_VlanId_ConfigurationVersion_Deleted",
                table: "VirtualNetwork",
                columns: new[] { "ProjectId", "VlanId", "ConfigurationVersion", "Deleted" },
                unique: true,
                filter: "[UniqueItem] = 0 AND [VlanId] IS NOT NULL");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Drop the index first, because SQL Server will not drop a column an index still uses.
            migrationBuilder.DropIndex(
                name: "IX_VirtualNetwork_ProjectId_VlanId_ConfigurationVersion_Deleted",
                table: "VirtualNetwork");

            migrationBuilder.DropColumn(
                name: "VlanId",
                table: "VirtualNetwork");
        }
    }
}
