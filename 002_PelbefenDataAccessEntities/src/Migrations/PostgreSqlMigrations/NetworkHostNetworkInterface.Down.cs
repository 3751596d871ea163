/*
 * Undoes this migration on PostgreSQL by dropping the NetworkHostInterface table when the database
 * is rolled back past it.
 */
#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    public partial class NetworkHostNetworkInterface : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also discards every row stored in it, so rolling back loses that
            // data.
            migrationBuilder.DropTable(
                name: "NetworkHostInterface");
        }
    }
}
