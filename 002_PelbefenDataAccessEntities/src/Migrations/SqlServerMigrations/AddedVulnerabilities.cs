/*
 * Creates the SQL Server schema for vulnerability data: a table of CVE records and a table of CPE
 * match rows, each tied to a DralaDex row, with every match row also tied to one CVE record. The
 * CVE table is created first because the match table's foreign key points at it. Indexes are added
 * after both tables exist, covering each foreign key column, the CPE URI and a filtered unique
 * CveId.
 */
#nullable disable

using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260407141405_AddedVulnerabilities")]
    public partial class AddedVulnerabilities : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // CveId is nvarchar(450) rather than max so that it can be indexed: 450 characters at
            // 2 bytes each is 900 bytes, SQL Server's limit for a nonclustered index key. Payload
            // and PublicationCode are nvarchar(max) and are not indexed. The three score columns
            // and both dates are nullable, so a record with no score for one version or no date
            // stores null there.
            migrationBuilder.CreateTable(
                name: "VulnerabilitiesCveRecordEF",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    CveId = table.Column<string>(type: "nvarchar(450)", nullable: true),
                    Payload = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    V2BaseScoreSort = table.Column<double>(type: "float", nullable: true),
                    V30BaseScoreSort = table.Column<double>(type: "float", nullable: true),
                    V31BaseScoreSort = table.Column<double>(type: "float", nullable: true),
                    PublicationCode = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PublishingDate = table.Column<DateTime>(type: "datetime2", nullable: true),
                    EditingDate = table.Column<DateTime>(type: "datetime2", nullable: true),
                    DralaDexId = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    // Id has no database default, so every insert must supply the Guid itself.
                    table.PrimaryKey("PK_VulnerabilitiesCveRecordEF", x => x.Id);
                    // Restrict blocks deleting a DralaDex row while vulnerability records
                    // still point to it.
                    table.ForeignKey(
                        name: "FK_VulnerabilitiesCveRecordEF_DralaDex_DralaDexId",
                        column: x => x.DralaDexId,
                        principalTable: "DralaDex",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Cpe23Uri is nvarchar(450) for the same index key size reason as CveId. The four
            // version bound columns are plain strings and nullable, so an unset bound is null.
            // Vulnerable is the only non-nullable column besides the keys and must always be set.
            migrationBuilder.CreateTable(
                name: "VulnerabilitiesCpeMatchEF",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Cpe23Uri = table.Column<string>(type: "nvarchar(450)", nullable: true),
                    MatchCriteriaId = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    VersionStartIncluding = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    VersionStartExcluding = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    VersionEndIncluding = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    VersionEndExcluding = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Vulnerable = table.Column<bool>(type: "bit", nullable: false),
                    DralaDexId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    VulnerabilitiesCveRecordId = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    // Match rows are keyed by their own Guid, so one CVE record can own many match
                    // rows.
                    table.PrimaryKey("PK_VulnerabilitiesCpeMatchEF", x => x.Id);
                    // As on the CVE table, a DralaDex row cannot be deleted while match rows still
                    // reference it; those rows must be removed or moved first.
                    table.ForeignKey(
                        name: "FK_VulnerabilitiesCpeMatchEF_DralaDex_DralaDexId",
                        column: x => x.DralaDexId,
                        principalTable: "DralaDex",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    // Deleting a CVE record also deletes its match rows. The DralaDex keys
                    // stay Restrict, because SQL Server rejects a table that two cascade paths can
                    // reach.
                    table.ForeignKey(
                        name: "FK_VulnerabilitiesCpeMatchEF_VulnerabilitiesCveRecordEF_VulnerabilitiesCveRecordId",
                        column: x => x.VulnerabilitiesCveRecordId,
                        principalTable: "VulnerabilitiesCveRecordEF",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // This index is not unique, so several match rows, even under different CVE records,
            // may share one CPE URI.
            migrationBuilder.CreateIndex(
                name: "IX_VulnerabilitiesCpeMatchEF_Cpe23Uri",
                table: "VulnerabilitiesCpeMatchEF",
                column: "Cpe23Uri");

            // This supports lookups and delete checks through the DralaDex foreign key.
            migrationBuilder.CreateIndex(
                name: "IX_VulnerabilitiesCpeMatchEF_DralaDexId",
                table: "VulnerabilitiesCpeMatchEF",
                column: "DralaDexId");

            // When a CVE record is deleted, the cascade uses this index to find its match rows
            // instead of scanning the whole table.
            migrationBuilder.CreateIndex(
                name: "IX_VulnerabilitiesCpeMatchEF_VulnerabilitiesCveRecordId",
                table: "VulnerabilitiesCpeMatchEF",
                column: "VulnerabilitiesCveRecordId");

            // The filter lets any number of rows have a null CveId, since a plain unique index in
            // SQL Server would allow only one. Non-null identifiers must be unique across the
            // whole table, not per DralaDex.
            migrationBuilder.CreateIndex(
                name: "IX_VulnerabilitiesCveRecordEF_CveId",
                table: "VulnerabilitiesCveRecordEF",
                column: "CveId",
                unique: true,
                filter: "[CveId] IS NOT NULL");

            // Deleting a DralaDex row has to check this table under Restrict, and this index lets
            // that check and per-DralaDex lookups avoid a full scan.
            migrationBuilder.CreateIndex(
                name: "IX_VulnerabilitiesCveRecordEF_DralaDexId",
                table: "VulnerabilitiesCveRecordEF",
                column: "DralaDexId");
        }
    }
}
