/*
 * Rolls back a SQL Server schema change with Entity Framework Core by dropping the
 * NetworkHostInterface table.
 */
#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    public partial class NetworkHostNetworkInterface : Migration
    {
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table deletes every row it holds, so rolling back discards that data.
            migrationBuilder.DropTable(
                name: "NetworkHostInterface");
        }
    }
}
