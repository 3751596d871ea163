/*
 * Adds a PostgreSQL table, ScanARPRelation, whose rows tie an optional ScanARP row and an optional
 * VulnerabilitiesCveRecord row to a required DralaDex row, keyed by their own uuid. Up creates the
 * table with its three foreign keys and then one index per foreign-key column. Down undoes this by
 * dropping the table. The attributes bind the migration to PostgreSQLEntityContext and give the id
 * EF Core uses to order applied migrations.
 */
namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    using System;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;
    using Pelbefen.DataAccess.Entities.Models;

    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260416125749_Added_ScanARPRelation")]
    /// <inheritdoc />
    public partial class Added_ScanARPRelation : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // ScanARPId and VulnerabilitiesCveRecordId are nullable, so a row may point at
            // neither, while DralaDexId must always be set.
            migrationBuilder.CreateTable(
                name: "ScanARPRelation",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    ScanARPId = table.Column<Guid>(type: "uuid", nullable: true),
                    VulnerabilitiesCveRecordId = table.Column<Guid>(type: "uuid", nullable: true),
                    DralaDexId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ScanARPRelation", x => x.Id);
                    // Restrict makes the database refuse to delete a DralaDex row while any
                    // ScanARPRelation row still references it.
                    table.ForeignKey(
                        name: "FK_ScanARPRelation_DralaDex_DralaDexId",
                        column: x => x.DralaDexId,
                        principalTable: "DralaDex",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    // No onDelete is passed here, so this key uses the builder's default action
                    // rather than Restrict.
                    table.ForeignKey(
                        name: "FK_ScanARPRelation_ScanARP_ScanARPId",
                        column: x => x.ScanARPId,
                        principalTable: "ScanARP",
                        principalColumn: "Id");
                    // The name is cut short with ~ to fit PostgreSQL's 63-character identifier
                    // limit.
                    table.ForeignKey(
                        name: "FK_ScanARPRelation_VulnerabilitiesCveRecord_VulnerabilitiesCve~",
                        column: x => x.VulnerabilitiesCveRecordId,
                        principalTable: "VulnerabilitiesCveRecord",
                        principalColumn: "Id");
                });

            // PostgreSQL does not index foreign-key columns on its own, so each key column gets an
            // explicit index.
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
            // Dropping the table removes its keys and indexes with it and leaves the referenced
            // tables untouched.
            migrationBuilder.DropTable(
                name: "ScanARPRelation");
        }
    }
}
