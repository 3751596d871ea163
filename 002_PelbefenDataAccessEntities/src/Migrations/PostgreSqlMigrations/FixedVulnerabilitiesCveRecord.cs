/*
 * Renames the two vulnerability tables by dropping their EF suffix while keeping every row, and
 * renames their primary keys, foreign keys and indexes to match. PostgreSQL does not rename
 * constraints or indexes when a table is renamed, so each one is handled by hand. Up first drops
 * all three foreign keys and both primary keys, then renames the tables and indexes, then adds the
 * keys back under the new names. Down runs the same sequence in reverse, with old and new names
 * swapped, so that the schema returns to its earlier shape.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260408135206_FixedVulnerabilitiesCveRecord")]
    public partial class FixedVulnerabilitiesCveRecord : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // All three foreign keys are dropped before any primary key, because PostgreSQL
            // refuses to drop a primary key that a foreign key still depends on.
            migrationBuilder.DropForeignKey(
                name: "FK_VulnerabilitiesCpeMatchEF_DralaDex_DralaDexId",
                table: "VulnerabilitiesCpeMatchEF");

            // This constraint name must match the stored name character for character, including
            // the trailing tilde, or the drop fails.
            migrationBuilder.DropForeignKey(
                name: "FK_VulnerabilitiesCpeMatchEF_VulnerabilitiesCveRecordEF_Vulner~",
                table: "VulnerabilitiesCpeMatchEF");

            // The DralaDex foreign keys point to the DralaDex table rather than to these tables,
            // but they are dropped here so they can be re-created under names that use the new
            // table names.
            migrationBuilder.DropForeignKey(
                name: "FK_VulnerabilitiesCveRecordEF_DralaDex_DralaDexId",
                table: "VulnerabilitiesCveRecordEF");

            // Dropping a primary key also removes its backing unique index, so Id has no
            // uniqueness rule until it is added back further down.
            migrationBuilder.DropPrimaryKey(
                name: "PK_VulnerabilitiesCveRecordEF",
                table: "VulnerabilitiesCveRecordEF");

            migrationBuilder.DropPrimaryKey(
                name: "PK_VulnerabilitiesCpeMatchEF",
                table: "VulnerabilitiesCpeMatchEF");

            // A rename keeps the data, existing indexes and column definitions, unlike dropping
            // the table and creating a new one.
            migrationBuilder.RenameTable(
                name: "VulnerabilitiesCveRecordEF",
                newName: "VulnerabilitiesCveRecord");

            migrationBuilder.RenameTable(
                name: "VulnerabilitiesCpeMatchEF",
                newName: "VulnerabilitiesCpeMatch");

            // Each index rename passes the new table name, because the table renames above have
            // already taken effect by this point.
            migrationBuilder.RenameIndex(
                name: "IX_VulnerabilitiesCveRecordEF_DralaDexId",
                table: "VulnerabilitiesCveRecord",
                newName: "IX_VulnerabilitiesCveRecord_DralaDexId");

            migrationBuilder.RenameIndex(
                name: "IX_VulnerabilitiesCveRecordEF_CveId",
                table: "VulnerabilitiesCveRecord",
                newName: "IX_VulnerabilitiesCveRecord_CveId");

            // This index on the foreign key column is kept through the rename, so lookups of match
            // rows by their parent CVE record stay indexed.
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

            // Both primary keys must be in place before the foreign key below that references
            // VulnerabilitiesCveRecord.Id, because PostgreSQL needs a unique constraint on the
            // referenced column.
            migrationBuilder.AddPrimaryKey(
                name: "PK_VulnerabilitiesCveRecord",
                table: "VulnerabilitiesCveRecord",
                column: "Id");

            migrationBuilder.AddPrimaryKey(
                name: "PK_VulnerabilitiesCpeMatch",
                table: "VulnerabilitiesCpeMatch",
                column: "Id");

            // With Restrict, a DralaDex row cannot be deleted while any match row still references
            // it.
            migrationBuilder.AddForeignKey(
                name: "FK_VulnerabilitiesCpeMatch_DralaDex_DralaDexId",
                table: "VulnerabilitiesCpeMatch",
                column: "DralaDexId",
                principalTable: "DralaDex",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            // With Cascade, deleting a CVE record also deletes every match row whose
            // VulnerabilitiesCveRecordId points to it.
            migrationBuilder.AddForeignKey(
                name: "FK_VulnerabilitiesCpeMatch_VulnerabilitiesCveRecord_Vulnerabil~",
                table: "VulnerabilitiesCpeMatch",
                column: "VulnerabilitiesCveRecordId",
                principalTable: "VulnerabilitiesCveRecord",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // Uses the same Restrict rule as the match table, so a DralaDex row that is still
            // referenced by CVE records cannot be removed.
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
            // Undoes Up in the same phases: drop the new-named constraints, rename back, then
            // re-create the constraints under the EF-suffixed names.
            migrationBuilder.DropForeignKey(
                name: "FK_VulnerabilitiesCpeMatch_DralaDex_DralaDexId",
                table: "VulnerabilitiesCpeMatch");

            migrationBuilder.DropForeignKey(
                name: "FK_VulnerabilitiesCpeMatch_VulnerabilitiesCveRecord_Vulnerabil~",
                table: "VulnerabilitiesCpeMatch");

            migrationBuilder.DropForeignKey(
                name: "FK_VulnerabilitiesCveRecord_DralaDex_DralaDexId",
                table: "VulnerabilitiesCveRecord");

            // The CVE record primary key can be dropped at this point only because the match table
            // foreign key that depends on it was removed just above.
            migrationBuilder.DropPrimaryKey(
                name: "PK_VulnerabilitiesCveRecord",
                table: "VulnerabilitiesCveRecord");

            migrationBuilder.DropPrimaryKey(
                name: "PK_VulnerabilitiesCpeMatch",
                table: "VulnerabilitiesCpeMatch");

            migrationBuilder.RenameTable(
                name: "VulnerabilitiesCveRecord",
                newName: "VulnerabilitiesCveRecordEF");

            migrationBuilder.RenameTable(
                name: "VulnerabilitiesCpeMatch",
                newName: "VulnerabilitiesCpeMatchEF");

            // These renames target the EF-suffixed table names, since the table renames just above
            // have already restored them.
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

            // The original primary keys are restored before the foreign keys, for the same reason
            // as in Up.
            migrationBuilder.AddPrimaryKey(
                name: "PK_VulnerabilitiesCveRecordEF",
                table: "VulnerabilitiesCveRecordEF",
                column: "Id");

            migrationBuilder.AddPrimaryKey(
                name: "PK_VulnerabilitiesCpeMatchEF",
                table: "VulnerabilitiesCpeMatchEF",
                column: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_VulnerabilitiesCpeMatchEF_DralaDex_DralaDexId",
                table: "VulnerabilitiesCpeMatchEF",
                column: "DralaDexId",
                principalTable: "DralaDex",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);

            // This name must again match the earlier tilde-ended form exactly, so that a later Up
            // can find it and drop it.
            migrationBuilder.AddForeignKey(
                name: "FK_VulnerabilitiesCpeMatchEF_VulnerabilitiesCveRecordEF_Vulner~",
                table: "VulnerabilitiesCpeMatchEF",
                column: "VulnerabilitiesCveRecordId",
                principalTable: "VulnerabilitiesCveRecordEF",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);

            // This is the last step, after which the schema has the same tables, keys, indexes and
            // delete rules as before Up ran.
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
