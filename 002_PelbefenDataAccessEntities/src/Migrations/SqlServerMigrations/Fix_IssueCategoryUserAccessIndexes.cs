/*
 * Reshapes indexes and the delete rule on two tables in SQL Server through an EF Core migration.
 * Up drops the queue foreign key and three indexes, deletes duplicate access rows, then creates a
 * unique access index, a composite queue index and the foreign key again with Restrict. Down
 * undoes the schema steps in reverse order but does not bring back rows that Up deleted.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20261019120000_Fix_IssueCategoryUserAccessIndexes")]
    public partial class Fix_IssueCategoryUserAccessIndexes : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The foreign key is dropped here so it can be added again at the end of Up with a
            // different delete rule.
            migrationBuilder.DropForeignKey(
                name: "FK_IssueCategoryUserAccessQueue_DralaDex_DralaDexId",
                table: "IssueCategoryUserAccessQueue");

            migrationBuilder.DropIndex(
                name: "IX_IssueCategoryUserAccessQueue_DralaDexId",
                table: "IssueCategoryUserAccessQueue");

            // Both existing access indexes are replaced by the single unique index created below.
            migrationBuilder.DropIndex(
                name: "IX_IssueCategoryUserAccess_IssueCategoryId_UserId",
                table: "IssueCategoryUserAccess");

            migrationBuilder.DropIndex(
                name: "IX_IssueCategoryUserAccess_UserId",
                table: "IssueCategoryUserAccess");

            // Each UserId and IssueCategoryId pair is numbered by ascending Id, and only the
            // lowest Id is kept. For example, rows with Ids 10, 14 and 21 sharing UserId 5 and
            // IssueCategoryId 2 get numbers 1, 2 and 3, so 14 and 21 are deleted. This must run
            // before the unique index is created, or creating it fails on the duplicates.
            migrationBuilder.Sql(@"
WITH Duplicates AS (
    SELECT ROW_NUMBER() OVER (PARTITION BY [UserId], [IssueCategoryId] ORDER BY [Id]) AS RowNumber
    FROM [IssueCategoryUserAccess]
)
DELETE FROM Duplicates WHERE RowNumber > 1;");

            // Because UserId leads, this index also serves lookups by UserId alone, in place of
            // the dropped single-column index.
            migrationBuilder.CreateIndex(
                name: "IX_IssueCategoryUserAccess_UserId_IssueCategoryId",
                table: "IssueCategoryUserAccess",
                columns: new[] { "UserId", "IssueCategoryId" },
                unique: true);

            // DralaDexId comes first, so this index also serves the foreign key in place of
            // the dropped one.
            migrationBuilder.CreateIndex(
                name: "IX_IssueCategoryUserAccessQueue_DralaDexId_Status_CreatedDate",
                table: "IssueCategoryUserAccessQueue",
                columns: new[] { "DralaDexId", "Status", "CreatedDate" });

            // With Restrict, deleting a DralaDex that still has queue entries now fails
            // instead of deleting those entries.
            migrationBuilder.AddForeignKey(
                name: "FK_IssueCategoryUserAccessQueue_DralaDex_DralaDexId",
                table: "IssueCategoryUserAccessQueue",
                column: "DralaDexId",
                principalTable: "DralaDex",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }

        /// <summary>
        /// Down takes the new foreign key and indexes away before it recreates the old ones.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_IssueCategoryUserAccessQueue_DralaDex_DralaDexId",
                table: "IssueCategoryUserAccessQueue");

            migrationBuilder.DropIndex(
                name: "IX_IssueCategoryUserAccessQueue_DralaDexId_Status_CreatedDate",
                table: "IssueCategoryUserAccessQueue");

            migrationBuilder.DropIndex(
                name: "IX_IssueCategoryUserAccess_UserId_IssueCategoryId",
                table: "IssueCategoryUserAccess");

            // These three indexes are created again without uniqueness, so duplicate pairs can be
            // inserted again after Down.
            migrationBuilder.CreateIndex(
                name: "IX_IssueCategoryUserAccessQueue_DralaDexId",
                table: "IssueCategoryUserAccessQueue",
                column: "DralaDexId");

            migrationBuilder.CreateIndex(
                name: "IX_IssueCategoryUserAccess_IssueCategoryId_UserId",
                table: "IssueCategoryUserAccess",
                columns: new[] { "IssueCategoryId", "UserId" });

            migrationBuilder.CreateIndex(
                name: "IX_IssueCategoryUserAccess_UserId",
                table: "IssueCategoryUserAccess",
                column: "UserId");

            // Cascade comes back, so deleting a DralaDex again also deletes its queue entries.
            migrationBuilder.AddForeignKey(
                name: "FK_IssueCategoryUserAccessQueue_DralaDex_DralaDexId",
                table: "IssueCategoryUserAccessQueue",
                column: "DralaDexId",
                principalTable: "DralaDex",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);
        }
    }
}
