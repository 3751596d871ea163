/*
 * Rolls back this migration by dropping the CRUContractChange, CRUContractParty and CRUContract
 * tables, in that order.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Metadata;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    public partial class Add_CRU_MigrationTables : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "CRUContractChange");

            migrationBuilder.DropTable(
                name: "CRUContractParty");

            // CRUContract is dropped last because SQL Server refuses to drop a table that a
            // foreign key still references, so any such keys in the other two tables must go
            // first.
            migrationBuilder.DropTable(
                name: "CRUContract");
        }
    }
}
