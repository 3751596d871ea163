namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;
    using Pelbefen.DataAccess.Entities.Models;

    /// <summary>
    /// Represents a migration that removes duplicate IssueCategoryUserAccess rows and rebuilds the indexes of IssueCategoryUserAccess and its queue.
    /// </summary>
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20261019120100_Fix_IssueCategoryUserAccessIndexes")]
    public partial class Fix_IssueCategoryUserAccessIndexes : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                "FK_IssueCategoryUserAccessQueue_DralaDex_DralaDexId",
                "IssueCategoryUserAccessQueue");

            migrationBuilder.DropIndex(
                "IX_IssueCategoryUserAccessQueue_DralaDexId",
                "IssueCategoryUserAccessQueue");

            migrationBuilder.DropIndex(
                "IX_IssueCategoryUserAccess_IssueCategoryId_UserId",
                "IssueCategoryUserAccess");

            migrationBuilder.DropIndex(
                "IX_IssueCategoryUserAccess_UserId",
                "IssueCategoryUserAccess");

            migrationBuilder.Sql(@"
DELETE FROM ""IssueCategoryUserAccess"" a
USING ""IssueCategoryUserAccess"" b
WHERE a.""UserId"" = b.""UserId""
  AND a.""IssueCategoryId"" = b.""IssueCategoryId""
  AND a.""Id"" > b.""Id"";");

            migrationBuilder.CreateIndex(
                "IX_IssueCategoryUserAccess_UserId_IssueCategoryId",
                "IssueCategoryUserAccess",
                new[] { "UserId", "IssueCategoryId" },
                unique: true);

            migrationBuilder.CreateIndex(
                "IX_IssueCategoryUserAccessQueue_DralaDexId_Status_CreatedDate",
                "IssueCategoryUserAccessQueue",
                new[] { "DralaDexId", "Status", "CreatedDate" });

            migrationBuilder.AddForeignKey(
                "FK_IssueCategoryUserAccessQueue_DralaDex_DralaDexId",
                "IssueCategoryUserAccessQueue",
                "DralaDexId",
                "DralaDex",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                "FK_IssueCategoryUserAccessQueue_DralaDex_DralaDexId",
                "IssueCategoryUserAccessQueue");

            migrationBuilder.DropIndex(
                "IX_IssueCategoryUserAccessQueue_DralaDexId_Status_CreatedDate",
                "IssueCategoryUserAccessQueue");

            migrationBuilder.DropIndex(
                "IX_IssueCategoryUserAccess_UserId_IssueCategoryId",
                "IssueCategoryUserAccess");

            migrationBuilder.CreateIndex(
                "IX_IssueCategoryUserAccessQueue_DralaDexId",
                "IssueCategoryUserAccessQueue",
                "DralaDexId");

            migrationBuilder.CreateIndex(
                "IX_IssueCategoryUserAccess_IssueCategoryId_UserId",
                "IssueCategoryUserAccess",
                new[] { "IssueCategoryId", "UserId" });

            migrationBuilder.CreateIndex(
                "IX_IssueCategoryUserAccess_UserId",
                "IssueCategoryUserAccess",
                "UserId");

            migrationBuilder.AddForeignKey(
                "FK_IssueCategoryUserAccessQueue_DralaDex_DralaDexId",
                "IssueCategoryUserAccessQueue",
                "DralaDexId",
                "DralaDex",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);
        }
    }
}
