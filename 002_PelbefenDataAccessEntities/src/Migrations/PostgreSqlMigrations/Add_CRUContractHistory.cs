/*
 * Reverting this migration drops the change, party and main contract history tables, in that
 * order.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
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

            // The main history table goes last, so neither of the other two tables still exists
            // when it is dropped.
            migrationBuilder.DropTable(
                name: "CRUContractHistory");
        }
    }
}
