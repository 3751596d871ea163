/*
 * Reverts the CRUContractHistory schema change by dropping three history tables through EF Core's
 * migration builder, one DropTable call each, in a fixed order.
 */
#nullable disable

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Pelbefen.DataAccess.Entities.Models;

#nullable enable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    public partial class Add_CRUContractHistory : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "CRUContractChangeHistory");

            migrationBuilder.DropTable(
                name: "CRUContractPartyHistory");

            // Dropped last, so any foreign key from the change or party history tables into it is
            // already gone along with those tables.
            migrationBuilder.DropTable(
                name: "CRUContractHistory");
        }
    }
}
