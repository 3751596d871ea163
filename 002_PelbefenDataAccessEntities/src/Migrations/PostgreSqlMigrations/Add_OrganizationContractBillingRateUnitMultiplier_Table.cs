/*
 * An Entity Framework Core migration for PostgreSQL that replaces the decimal
 * WorkTimeToBillingMultiplier column on UserGroup and IssueWorkLogs with a nullable uuid reference
 * to a new OrganizationContractBillingRateUnitMultiplier table. Each row of that table holds a
 * description, a multiplier and a required DralaDex key. Up drops the old columns, adds the
 * reference columns, creates the table, then adds the indexes and foreign keys that need it. Down
 * removes these in the reverse dependency order and restores the old columns.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20261007114317_Add_OrganizationContractBillingRateUnitMultiplier_Table")]
    public partial class Add_OrganizationContractBillingRateUnitMultiplier_Table : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards its stored values. Nothing in Up copies them into the
            // new table, so existing billing multipliers are lost when this runs.
            migrationBuilder.DropColumn(
                name: "WorkTimeToBillingMultiplier",
                table: "UserGroup");

            migrationBuilder.DropColumn(
                name: "WorkTimeToBillingMultiplier",
                table: "IssueWorkLogs");

            // The column is nullable so it can be added to tables that already have rows. Every
            // existing UserGroup and IssueWorkLogs row starts with null here until it is linked to
            // a multiplier row.
            migrationBuilder.AddColumn<Guid>(
                name: "OrganizationContractBillingRateUnitMultiplierId",
                table: "UserGroup",
                type: "uuid",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "OrganizationContractBillingRateUnitMultiplierId",
                table: "IssueWorkLogs",
                type: "uuid",
                nullable: true);

            // Id has no database default, so every insert must supply its own uuid. Description is
            // capped at 255 characters. Multiplier is numeric with no precision or scale set.
            migrationBuilder.CreateTable(
                name: "OrganizationContractBillingRateUnitMultiplier",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Description = table.Column<string>(type: "character varying(255)", maxLength: 255, nullable: false),
                    Multiplier = table.Column<decimal>(type: "numeric", nullable: false),
                    DralaDexId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_OrganizationContractBillingRateUnitMultiplier", x => x.Id);
                    // Restrict blocks deleting a DralaDex row while any multiplier row still
                    // points to it.
                    table.ForeignKey(
                        name: "FK_OrganizationContractBillingRateUnitMultiplier_DralaDex~",
                        column: x => x.DralaDexId,
                        principalTable: "DralaDex",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Index and key names ending in "~" were shortened by EF Core to fit the provider's
            // identifier length limit. Down must use these exact names to find them.
            migrationBuilder.CreateIndex(
                name: "IX_UserGroup_OrganizationContractBillingRateUnitMultiplierId",
                table: "UserGroup",
                column: "OrganizationContractBillingRateUnitMultiplierId");

            migrationBuilder.CreateIndex(
                name: "IX_IssueWorkLogs_OrganizationContractBillingRateUnitMultiplier~",
                table: "IssueWorkLogs",
                column: "OrganizationContractBillingRateUnitMultiplierId");

            migrationBuilder.CreateIndex(
                name: "IX_OrganizationContractBillingRateUnitMultiplier_DralaDex~",
                table: "OrganizationContractBillingRateUnitMultiplier",
                column: "DralaDexId");

            // These keys come last because the principal table and its primary key must already
            // exist. No onDelete is given, so the default NoAction applies, and deleting a
            // multiplier that is still referenced fails.
            migrationBuilder.AddForeignKey(
                name: "FK_IssueWorkLogs_OrganizationContractBillingRateUnitMultiplier~",
                table: "IssueWorkLogs",
                column: "OrganizationContractBillingRateUnitMultiplierId",
                principalTable: "OrganizationContractBillingRateUnitMultiplier",
                principalColumn: "Id");

            migrationBuilder.AddForeignKey(
                name: "FK_UserGroup_OrganizationContractBillingRateUnitMultiplier_Org~",
                table: "UserGroup",
                column: "OrganizationContractBillingRateUnitMultiplierId",
                principalTable: "OrganizationContractBillingRateUnitMultiplier",
                principalColumn: "Id");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Both foreign keys must go first, because the referenced table cannot be dropped
            // while they point at it.
            migrationBuilder.DropForeignKey(
                name: "FK_IssueWorkLogs_OrganizationContractBillingRateUnitMultiplier~",
                table: "IssueWorkLogs");

            migrationBuilder.DropForeignKey(
                name: "FK_UserGroup_OrganizationContractBillingRateUnitMultiplier_Org~",
                table: "UserGroup");

            // Dropping the table also removes its own index and its key to DralaDex.
            migrationBuilder.DropTable(
                name: "OrganizationContractBillingRateUnitMultiplier");

            // The indexes on the reference columns are dropped before the columns they cover.
            migrationBuilder.DropIndex(
                name: "IX_UserGroup_OrganizationContractBillingRateUnitMultiplierId",
                table: "UserGroup");

            migrationBuilder.DropIndex(
                name: "IX_IssueWorkLogs_OrganizationContractBillingRateUnitMultiplier~",
                table: "IssueWorkLogs");

            migrationBuilder.DropColumn(
                name: "OrganizationContractBillingRateUnitMultiplierId",
                table: "UserGroup");

            migrationBuilder.DropColumn(
                name: "OrganizationContractBillingRateUnitMultiplierId",
                table: "IssueWorkLogs");

            // The restored columns are non-nullable with a default of 0. Every existing row
            // therefore gets 0 rather than its earlier value, and any link to a multiplier row is
            // lost.
            migrationBuilder.AddColumn<decimal>(
                name: "WorkTimeToBillingMultiplier",
                table: "UserGroup",
                type: "numeric",
                nullable: false,
                defaultValue: 0m);

            migrationBuilder.AddColumn<decimal>(
                name: "WorkTimeToBillingMultiplier",
                table: "IssueWorkLogs",
                type: "numeric",
                nullable: false,
                defaultValue: 0m);
        }
    }
}
