/*
 * Reverses the vulnerabilities migration by dropping its two tables: the CPE match table first,
 * then the CVE record table.
 */
#nullable disable

using Microsoft.EntityFrameworkCore.Migrations;

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    public partial class AddedVulnerabilities : Migration
    {

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping a table deletes every row in it, so rolling back loses the stored
            // vulnerability data.
            migrationBuilder.DropTable(
                name: "VulnerabilitiesCpeMatchEF");

            migrationBuilder.DropTable(
                name: "VulnerabilitiesCveRecordEF");
        }
    }
}
