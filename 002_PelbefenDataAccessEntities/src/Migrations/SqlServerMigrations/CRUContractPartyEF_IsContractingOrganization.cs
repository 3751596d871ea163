/*
 * Adds a non-nullable bit column, IsContractingOrganization, to the CRUContractParty table for the
 * SQL Server context, and Down removes it again.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260528125246_CRUContractPartyEF_IsContractingOrganization")]
    public partial class CRUContractPartyEF_IsContractingOrganization : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The false default fills the column for rows that already exist, so the NOT NULL
            // column can be added to a table that has data in it.
            migrationBuilder.AddColumn<bool>(
                name: "IsContractingOrganization",
                table: "CRUContractParty",
                type: "bit",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column loses every stored flag, and running Up again sets them all back
            // to false.
            migrationBuilder.DropColumn(
                name: "IsContractingOrganization",
                table: "CRUContractParty");
        }
    }
}
