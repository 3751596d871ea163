/*
 * Rolls back this PostgreSQL schema migration by dropping the three CRU tables, removing the
 * change and party tables before the contract table.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations;

[DbContext(typeof(PostgreSQLEntityContext))]
[Migration("20260525135625_Add_CRU_MigrationTables")]
public partial class Add_CRU_MigrationTables : Migration
{
    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        migrationBuilder.DropTable(
            name: "CRUContractChange");

        migrationBuilder.DropTable(
            name: "CRUContractParty");

        // CRUContract is dropped last, after both other CRU tables are already gone.
        migrationBuilder.DropTable(
            name: "CRUContract");
    }
}
