/*
 * Entity Framework Core migration for the PostgreSQL context that adds an optional VlanId text
 * column to the VNetwork table and removes it again on rollback.
 */
#nullable disable
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260507134739_VNetwork_VlanId")]
    public partial class VNetwork_VlanId : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing VNetwork rows need no default value; maxLength 255 matches the
            // varchar(255) store type.
            migrationBuilder.AddColumn<string>(
                name: "VlanId",
                table: "VNetwork",
                type: "character varying(255)",
                maxLength: 255,
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Reverses Up, discarding any stored VlanId values.
            migrationBuilder.DropColumn(
                name: "VlanId",
                table: "VNetwork");
        }
    }
}
