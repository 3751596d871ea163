/*
 * EF Core migration for the SQL Server context that adds a non-nullable boolean IsEntireSubnet
 * column to the NetworkDefinition table and drops it on rollback.
 */
#nullable disable warnings

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations {
    /// <inheritdoc />
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20261014085154_NetworkDefinitionEF_IsEntireSubnet")]
    public partial class NetworkDefinitionEF_IsEntireSubnet : Migration {

        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder) {
            // Existing rows get false, because a non-null bit column needs a default before it can
            // be added to a table that already has rows.
            _ = migrationBuilder.AddColumn<bool>(
                name: "IsEntireSubnet",
                table: "NetworkDefinition",
                type: "bit",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder) {
            // Dropping the column discards its stored values, so running Up again sets every row
            // back to false.
            _ = migrationBuilder.DropColumn(
                name: "IsEntireSubnet",
                table: "NetworkDefinition");
        }

    }

}
