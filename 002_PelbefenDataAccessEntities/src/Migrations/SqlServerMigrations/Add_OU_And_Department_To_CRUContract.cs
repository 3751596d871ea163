/*
 * Migration that adds two nullable columns to the CRUContract table: a free-text OxDepartment and
 * an OxOrganizationalStructureId that references OrganizationalStructure.Id. Up adds the columns
 * first, then the index and the foreign key that depend on them. Down removes them in the reverse
 * order.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;
using System;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260615064414_Add_OU_And_Department_To_CRUContract")]
    public partial class Add_OU_And_Department_To_CRUContract : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is nullable, existing contract rows need no default value.
            migrationBuilder.AddColumn<string>(
                name: "OxDepartment",
                table: "CRUContract",
                type: "nvarchar(max)",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "OxOrganizationalStructureId",
                table: "CRUContract",
                type: "uniqueidentifier",
                nullable: true);

            // Indexes the foreign key column for joins and for the checks run when organizational
            // structure rows are deleted.
            migrationBuilder.CreateIndex(
                name: "IX_CRUContract_OxOrganizationalStructureId",
                table: "CRUContract",
                column: "OxOrganizationalStructureId");

            // With NoAction, SQL Server rejects deleting an OrganizationalStructure row that a
            // contract still references.
            migrationBuilder.AddForeignKey(
                name: "FK_CRUContract_OrganizationalStructure_OxOrganizationalStructureId",
                table: "CRUContract",
                column: "OxOrganizationalStructureId",
                principalTable: "OrganizationalStructure",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The constraint goes first, because SQL Server will not drop a column that a foreign
            // key still uses.
            migrationBuilder.DropForeignKey(
                name: "FK_CRUContract_OrganizationalStructure_OxOrganizationalStructureId",
                table: "CRUContract");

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
