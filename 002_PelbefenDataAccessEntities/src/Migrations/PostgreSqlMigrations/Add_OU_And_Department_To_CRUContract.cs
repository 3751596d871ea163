/*
 * Adds two nullable columns to the CRUContract table, a text department and a uuid that references
 * OrganizationalStructure by Id, with an index and a foreign key on the uuid; Down removes them
 * again in reverse order.
 */
using System;
using Pelbefen.DataAccess.Entities.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260615064625_Add_OU_And_Department_To_CRUContract")]
    public partial class Add_OU_And_Department_To_CRUContract : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is nullable, so existing contract rows get null and need no default
            // value.
            migrationBuilder.AddColumn<string>(
                name: "OxDepartment",
                table: "CRUContract",
                type: "text",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "OxOrganizationalStructureId",
                table: "CRUContract",
                type: "uuid",
                nullable: true);

            // The index is on the new key column and is created before the foreign key that uses
            // that column.
            migrationBuilder.CreateIndex(
                name: "IX_CRUContract_OxOrganizationalStructureId",
                table: "CRUContract",
                column: "OxOrganizationalStructureId");

            // No delete behaviour is given here, so deleting an OrganizationalStructure row is not
            // cascaded to the contracts that reference it.
            migrationBuilder.AddForeignKey(
                name: "FK_CRUContract_OrganizationalStructure_OxOrganizationalStructu~",
                table: "CRUContract",
                column: "OxOrganizationalStructureId",
                principalTable: "OrganizationalStructure",
                principalColumn: "Id");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // This constraint name must match the one in Up exactly, including its trailing tilde.
            migrationBuilder.DropForeignKey(
                name: "FK_CRUContract_OrganizationalStructure_OxOrganizationalStructu~",
                table: "CRUContract");

            // Steps run in the reverse order of Up: the constraint first, then the index, then the
            // columns.
            migrationBuilder.DropIndex(
                name: "IX_CRUContract_OxOrganizationalStructureId",
                table: "CRUContract");

            migrationBuilder.DropColumn(
                name: "OxDepartment",
                table: "CRUContract");

            migrationBuilder.DropColumn(
                name: "OxOrganizationalStructureId",
                table: "CRUContract");
        }
    }
}
