/*
 * Creates, as an Entity Framework Core migration for SQL Server, a ScanARPRelation table whose
 * rows join an optional ScanARP row and an optional VulnerabilitiesCveRecord row to a required
 * DralaDex row. Up builds the table with its primary key and three foreign keys, then indexes each
 * foreign key column. Down drops the table, removing all of this.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations.Builders;
using Pelbefen.DataAccess.Entities.Models;

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260416125453_Added_ScanARPRelation")]
    public partial class Added_ScanARPRelation : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // No column has a default value or identity, so every insert must supply Id itself.
            migrationBuilder.CreateTable(
                name: "ScanARPRelation",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ScanARPId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    VulnerabilitiesCveRecordId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    DralaDexId = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ScanARPRelation", x => x.Id);
                    // Restrict makes SQL Server refuse to delete a DralaDex row while any
                    // relation row points to it. The column is non-nullable, so every row must
                    // name a scope.
                    table.ForeignKey(
                        name: "FK_ScanARPRelation_DralaDex_DralaDexId",
                        column: x => x.DralaDexId,
                        principalTable: "DralaDex",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    // With no onDelete given, the key uses NO ACTION, so SQL Server rejects
                    // deleting a ScanARP row that is still referenced. The nullable column lets a
                    // row carry no scan at all.
                    table.ForeignKey(
                        name: "FK_ScanARPRelation_ScanARP_ScanARPId",
                        column: x => x.ScanARPId,
                        principalTable: "ScanARP",
                        principalColumn: "Id");
                    // This works like the ScanARP key: it is nullable and has no cascade, so a
                    // referenced CVE record cannot be deleted while relation rows point to it.
                    table.ForeignKey(
                        name: "FK_ScanARPRelation_VulnerabilitiesCveRecord_VulnerabilitiesCveRecordId",
                        column: x => x.VulnerabilitiesCveRecordId,
                        principalTable: "VulnerabilitiesCveRecord",
                        principalColumn: "Id");
                });

            // Each foreign key column gets its own non-unique index, so many relation rows may
            // share one DralaDex, scan or CVE value.
            migrationBuilder.CreateIndex(
                name: "IX_ScanARPRelation_DralaDexId",
                table: "ScanARPRelation",
                column: "DralaDexId");

            migrationBuilder.CreateIndex(
                name: "IX_ScanARPRelation_ScanARPId",
                table: "ScanARPRelation",
                column: "ScanARPId");

            migrationBuilder.CreateIndex(
                name: "IX_ScanARPRelation_VulnerabilitiesCveRecordId",
                table: "ScanARPRelation",
                column: "VulnerabilitiesCveRecordId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also deletes all relation rows, so a rollback loses that data.
            migrationBuilder.DropTable(
                name: "ScanARPRelation");
        }
    }
}
