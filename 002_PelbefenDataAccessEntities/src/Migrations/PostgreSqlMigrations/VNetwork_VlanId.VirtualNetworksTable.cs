/*
 * Updates the VirtualNetworks table for PostgreSQL: Up adds a VlanId column and remaps
 * NetworkRuleFlags from an enum to int, while Down reverses both steps in the opposite order.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    public partial class VNetwork_VlanId : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Only the CLR type changes; store type, nullability and default SQL are the same
            // before and after.
            migrationBuilder.AlterColumn<int>(
                name: "NetworkRuleFlags",
                table: "VirtualNetworks",
                type: "integer",
                nullable: false,
                defaultValueSql: "0",
                oldClrType: typeof(Pelbefen.DataAccess.Entities.Models.NetworkRuleFlag),
                oldType: "integer",
                oldDefaultValueSql: "0");

            // The column is non-nullable, so existing rows receive the default of 0.
            migrationBuilder.AddColumn<short>(
                name: "VlanId",
                table: "VirtualNetworks",
                type: "smallint",
                nullable: false,
                defaultValue: (short)0);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping VlanId discards any stored VLAN values.
            migrationBuilder.DropColumn(
                name: "VlanId",
                table: "VirtualNetworks");

            // Maps NetworkRuleFlags back to the enum type; the column stays integer with default
            // 0.
            migrationBuilder.AlterColumn<Pelbefen.DataAccess.Entities.Models.NetworkRuleFlag>(
                name: "NetworkRuleFlags",
                table: "VirtualNetworks",
                type: "integer",
                nullable: false,
                defaultValueSql: "0",
                oldClrType: typeof(int),
                oldType: "integer",
                oldDefaultValueSql: "0");
        }
    }
}
