/*
 * EF Core migration for the PostgreSQL context that adds a required boolean
 * IsContractingOrganization column to the CRUContractParty table, and removes it on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260528125459_CRUContractPartyEF_IsContractingOrganization")]
    public partial class CRUContractPartyEF_IsContractingOrganization : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Since the column is not nullable, the false default fills it for rows that already
            // exist.
            migrationBuilder.AddColumn<bool>(
                name: "IsContractingOrganization",
                table: "CRUContractParty",
                type: "boolean",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards its stored values, so rolling back and reapplying
            // resets every row to false.
            migrationBuilder.DropColumn(
                name: "IsContractingOrganization",
                table: "CRUContractParty");
        }
    }
}
