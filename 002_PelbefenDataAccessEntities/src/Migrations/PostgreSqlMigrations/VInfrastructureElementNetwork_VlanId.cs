/*
 * An EF Core migration for the PostgreSQL context adds an optional VlanId text column to the
 * VInfrastructureElementNetwork table, and removes it again on rollback.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260508121143_VInfrastructureElementNetwork_VlanId")]
    public partial class VInfrastructureElementNetwork_VlanId : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is nullable, so existing rows get null and need no default value; the
            // varchar(255) type matches the maxLength of 255.
            migrationBuilder.AddColumn<string>(
                name: "VlanId",
                table: "VInfrastructureElementNetwork",
                type: "character varying(255)",
                maxLength: 255,
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every VlanId value stored since Up ran.
            migrationBuilder.DropColumn(
                name: "VlanId",
                table: "VInfrastructureElementNetwork");
        }
    }
}
