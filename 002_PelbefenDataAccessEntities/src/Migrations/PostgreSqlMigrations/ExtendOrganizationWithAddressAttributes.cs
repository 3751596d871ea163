/*
 * Adds five nullable text columns for address parts to the Organization table when the PostgreSQL
 * schema is migrated forward, and drops the same five when it is rolled back. EF Core picks Up or
 * Down by the migration identifier in the attribute, so the two methods must stay mirror images
 * for a round trip to restore the prior schema.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations {
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260622113232_ExtendOrganizationWithAddressAttributes")]
    public partial class ExtendOrganizationWithAddressAttributes : Migration {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder) {
            // Each column is nullable with no default, so rows already in Organization simply get
            // NULL and the step needs no data backfill.
            migrationBuilder.AddColumn<string>(
                name: "AddressApartmentNumber",
                table: "Organization",
                type: "text",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "AddressCommune",
                table: "Organization",
                type: "text",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "AddressCounty",
                table: "Organization",
                type: "text",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "AddressPropertyNumber",
                table: "Organization",
                type: "text",
                nullable: true);

            // The type is text, so PostgreSQL places no length limit on these values.
            migrationBuilder.AddColumn<string>(
                name: "AddressProvince",
                table: "Organization",
                type: "text",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder) {
            // Dropping the columns discards any address values stored in them; migrating forward
            // again brings the columns back empty.
            migrationBuilder.DropColumn(
                name: "AddressApartmentNumber",
                table: "Organization");

            migrationBuilder.DropColumn(
                name: "AddressCommune",
                table: "Organization");

            migrationBuilder.DropColumn(
                name: "AddressCounty",
                table: "Organization");

            migrationBuilder.DropColumn(
                name: "AddressPropertyNumber",
                table: "Organization");

            migrationBuilder.DropColumn(
                name: "AddressProvince",
                table: "Organization");
        }
    }
}
