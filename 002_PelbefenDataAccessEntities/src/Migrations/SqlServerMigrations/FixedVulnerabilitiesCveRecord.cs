/*
 * Renames the two vulnerability tables (CVE records and CPE matches) by dropping the "EF" suffix,
 * and renames their keys, indexes and foreign keys to match. Up first drops the foreign keys and
 * primary keys whose names carry the old table names. It then renames the tables and indexes, and
 * re-creates the keys under the new names with the same columns and delete rules. Down runs the
 * same sequence in reverse, restoring the suffixed names. Data stays in place because tables are
 * renamed rather than re-created.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260408134944_FixedVulnerabilitiesCveRecord")]
    public partial class FixedVulnerabilitiesCveRecord : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Foreign keys go first, because SQL Server refuses to drop a primary key that a
            // foreign key still references.
            migrationBuilder.DropForeignKey(
                name: "FK_VulnerabilitiesCpeMatchEF_DralaDex_DralaDexId",
                table: "VulnerabilitiesCpeMatchEF");

            // This constraint references the CVE record table's primary key, so it must be gone
            // before that key is dropped a few steps below.
            migrationBuilder.DropForeignKey(
                name: "FK_VulnerabilitiesCpeMatchEF_VulnerabilitiesCveRecordEF_VulnerabilitiesCveRecordId",
                table: "VulnerabilitiesCpeMatchEF");

            migrationBuilder.DropForeignKey(
                name: "FK_VulnerabilitiesCveRecordEF_DralaDex_DralaDexId",
                table: "VulnerabilitiesCveRecordEF");

            // Primary keys are dropped only so they can be re-added under names that follow the
            // new table names; the Id column itself is untouched.
            migrationBuilder.DropPrimaryKey(
                name: "PK_VulnerabilitiesCveRecordEF",
                table: "VulnerabilitiesCveRecordEF");

            migrationBuilder.DropPrimaryKey(
                name: "PK_VulnerabilitiesCpeMatchEF",
                table: "VulnerabilitiesCpeMatchEF");

            // The rename moves the table with its rows and indexes intact; only the name changes.
            migrationBuilder.RenameTable(
                name: "VulnerabilitiesCveRecordEF",
                newName: "VulnerabilitiesCveRecord");

            migrationBuilder.RenameTable(
                name: "VulnerabilitiesCpeMatchEF",
                newName: "VulnerabilitiesCpeMatch");

            // Every index rename passes the new table name, because the table renames above have
            // already run by this point.
            migrationBuilder.RenameIndex(
                name: "IX_VulnerabilitiesCveRecordEF_DralaDexId",
                table: "VulnerabilitiesCveRecord",
                newName: "IX_VulnerabilitiesCveRecord_DralaDexId");

            migrationBuilder.RenameIndex(
                name: "IX_VulnerabilitiesCveRecordEF_CveId",
                table: "VulnerabilitiesCveRecord",
                newName: "IX_VulnerabilitiesCveRecord_CveId");

            migrationBuilder.RenameIndex(
                name: "IX_VulnerabilitiesCpeMatchEF_VulnerabilitiesCveRecordId",
                table: "VulnerabilitiesCpeMatch",
                newName: "IX_VulnerabilitiesCpeMatch_VulnerabilitiesCveRecordId");

            migrationBuilder.RenameIndex(
                name: "IX_VulnerabilitiesCpeMatchEF_DralaDexId",
                table: "VulnerabilitiesCpeMatch",
                newName: "IX_VulnerabilitiesCpeMatch_DralaDexId");

            migrationBuilder.RenameIndex(
                name: "IX_VulnerabilitiesCpeMatchEF_Cpe23Uri",
                table: "VulnerabilitiesCpeMatch",
                newName: "IX_VulnerabilitiesCpeMatch_Cpe23Uri");

            // The same Id column becomes the key again, now under the new constraint name; any
            // duplicates would already have been prevented by the old key.
            migrationBuilder.AddPrimaryKey(
                name: "PK_VulnerabilitiesCveRecord",
                table: "VulnerabilitiesCveRecord",
                column: "Id");

            migrationBuilder.AddPrimaryKey(
                name: "PK_VulnerabilitiesCpeMatch",
                table: "VulnerabilitiesCpeMatch",
                column: "Id");

            // With Restrict, a DralaDex row cannot be deleted while any CPE match still
            // points to it.
            migrationBuilder.AddForeignKey(
                name: "FK_VulnerabilitiesCpeMatch_DralaDex_DralaDexId",
                table: "VulnerabilitiesCpeMatch",
                column: "DralaDexId",
                principalTable: "DralaDex",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            // With Cascade, deleting a CVE record also deletes every CPE match row that points to
            // it. This works only after both new primary keys exist.
            migrationBuilder.AddForeignKey(
                name: "FK_VulnerabilitiesCpeMatch_VulnerabilitiesCveRecord_VulnerabilitiesCveRecordId",
                table: "VulnerabilitiesCpeMatch",
                column: "VulnerabilitiesCveRecordId",
                principalTable: "VulnerabilitiesCveRecord",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // With Restrict, a DralaDex row cannot be deleted while any CVE record still
            // references it.
            migrationBuilder.AddForeignKey(
                name: "FK_VulnerabilitiesCveRecord_DralaDex_DralaDexId",
                table: "VulnerabilitiesCveRecord",
                column: "DralaDexId",
                principalTable: "DralaDex",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down mirrors Up: the constraints named after the new tables are dropped first, for
            // the same dependency reason.
            migrationBuilder.DropForeignKey(
                name: "FK_VulnerabilitiesCpeMatch_DralaDex_DralaDexId",
                table: "VulnerabilitiesCpeMatch");

            migrationBuilder.DropForeignKey(
                name: "FK_VulnerabilitiesCpeMatch_VulnerabilitiesCveRecord_VulnerabilitiesCveRecordId",
                table: "VulnerabilitiesCpeMatch");

            migrationBuilder.DropForeignKey(
                name: "FK_VulnerabilitiesCveRecord_DralaDex_DralaDexId",
                table: "VulnerabilitiesCveRecord");

            // The CVE record primary key can go only after the CPE match foreign key that
            // references it was dropped above.
            migrationBuilder.DropPrimaryKey(
                name: "PK_VulnerabilitiesCveRecord",
                table: "VulnerabilitiesCveRecord");

            migrationBuilder.DropPrimaryKey(
                name: "PK_VulnerabilitiesCpeMatch",
                table: "VulnerabilitiesCpeMatch");

            // From here on, every statement uses the suffixed table names, because these renames
            // run before the index renames and key re-creation.
            migrationBuilder.RenameTable(
                name: "VulnerabilitiesCveRecord",
                newName: "VulnerabilitiesCveRecordEF");

            migrationBuilder.RenameTable(
                name: "VulnerabilitiesCpeMatch",
                newName: "VulnerabilitiesCpeMatchEF");

            // Index names go back to the suffixed form so that they again match the table names
            // restored above.
            migrationBuilder.RenameIndex(
                name: "IX_VulnerabilitiesCveRecord_DralaDexId",
                table: "VulnerabilitiesCveRecordEF",
                newName: "IX_VulnerabilitiesCveRecordEF_DralaDexId");

            migrationBuilder.RenameIndex(
                name: "IX_VulnerabilitiesCveRecord_CveId",
                table: "VulnerabilitiesCveRecordEF",
                newName: "IX_VulnerabilitiesCveRecordEF_CveId");

            migrationBuilder.RenameIndex(
                name: "IX_VulnerabilitiesCpeMatch_VulnerabilitiesCveRecordId",
                table: "VulnerabilitiesCpeMatchEF",
                newName: "IX_VulnerabilitiesCpeMatchEF_VulnerabilitiesCveRecordId");

            migrationBuilder.RenameIndex(
                name: "IX_VulnerabilitiesCpeMatch_DralaDexId",
                table: "VulnerabilitiesCpeMatchEF",
                newName: "IX_VulnerabilitiesCpeMatchEF_DralaDexId");

            migrationBuilder.RenameIndex(
                name: "IX_VulnerabilitiesCpeMatch_Cpe23Uri",
                table: "VulnerabilitiesCpeMatchEF",
                newName: "IX_VulnerabilitiesCpeMatchEF_Cpe23Uri");

            // The primary keys are re-created on Id before any foreign key, because the CPE match
            // foreign key needs the CVE record key to exist.
            migrationBuilder.AddPrimaryKey(
                name: "PK_VulnerabilitiesCveRecordEF",
                table: "VulnerabilitiesCveRecordEF",
                column: "Id");

            migrationBuilder.AddPrimaryKey(
                name: "PK_VulnerabilitiesCpeMatchEF",
                table: "VulnerabilitiesCpeMatchEF",
                column: "Id");

            // The delete rules match those in Up, so running Up and then Down leaves the
            // referential behaviour unchanged.
            migrationBuilder.AddForeignKey(
                name: "FK_VulnerabilitiesCpeMatchEF_DralaDex_DralaDexId",
                table: "VulnerabilitiesCpeMatchEF",
                column: "DralaDexId",
                principalTable: "DralaDex",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            // Cascade again removes CPE match rows when their parent CVE record is deleted. It now
            // targets the suffixed CVE record table.
            migrationBuilder.AddForeignKey(
                name: "FK_VulnerabilitiesCpeMatchEF_VulnerabilitiesCveRecordEF_VulnerabilitiesCveRecordId",
                table: "VulnerabilitiesCpeMatchEF",
                column: "VulnerabilitiesCveRecordId",
                principalTable: "VulnerabilitiesCveRecordEF",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // Restrict again blocks deleting a DralaDex row that any CVE record still references.
            migrationBuilder.AddForeignKey(
                name: "FK_VulnerabilitiesCveRecordEF_DralaDex_DralaDexId",
                table: "VulnerabilitiesCveRecordEF",
                column: "DralaDexId",
                principalTable: "DralaDex",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }
    }
}
