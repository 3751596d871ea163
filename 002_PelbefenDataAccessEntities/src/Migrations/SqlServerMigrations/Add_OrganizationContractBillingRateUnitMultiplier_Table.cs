/*
 * Replaces the decimal billing multiplier stored on each UserGroup and IssueWorkLogs row with a
 * shared table of multipliers, each owned by a DralaDex row, that both tables point to through an
 * optional key. Up drops the old decimal columns, adds the key columns, creates the new table,
 * then indexes and links the keys. Down undoes these steps in an order that respects the foreign
 * keys. The attributes bind the migration to MSSQLEntityContext and give it the id that places it
 * in that context's migration chain.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext( typeof( MSSQLEntityContext ) )]
    [Migration( "20261007114052_Add_OrganizationContractBillingRateUnitMultiplier_Table" )]
    public partial class Add_OrganizationContractBillingRateUnitMultiplier_Table : Migration
    {
        /// <inheritdoc />
        protected override void Up( MigrationBuilder migrationBuilder )
        {
            // Dropping the column discards every stored multiplier value, and nothing here copies
            // those values into the new table first.
            migrationBuilder.DropColumn(
                name: "WorkTimeToBillingMultiplier",
                table: "UserGroup");

            migrationBuilder.DropColumn(
                name: "WorkTimeToBillingMultiplier",
                table: "IssueWorkLogs");

            // The new key is nullable, so existing rows get NULL and need no default or backfill.
            migrationBuilder.AddColumn<Guid>(
                name: "OrganizationContractBillingRateUnitMultiplierId",
                table: "UserGroup",
                type: "uniqueidentifier",
                nullable: true);

            migrationBuilder.AddColumn<Guid>(
                name: "OrganizationContractBillingRateUnitMultiplierId",
                table: "IssueWorkLogs",
                type: "uniqueidentifier",
                nullable: true);

            // RateMultiplier is decimal(18,2), which keeps two digits after the point, so a rate
            // such as 1.5 is stored as 1.50.
            migrationBuilder.CreateTable(
                name: "OrganizationContractBillingRateUnitMultiplier",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    UnitSingular = table.Column<string>(type: "nvarchar(255)", maxLength: 255, nullable: false),
                    RateMultiplier = table.Column<decimal>(type: "decimal(18,2)", nullable: false),
                    DralaDexId = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey( "PK_OrganizationContractBillingRateUnitMultiplier", x => x.Id );
                    // With Restrict, a DralaDex cannot be deleted while it still owns
                    // multiplier rows.
                    table.ForeignKey(
                        name: "FK_OrganizationContractBillingRateUnitMultiplier_DralaDex_DralaDexId",
                        column: x => x.DralaDexId,
                        principalTable: "DralaDex",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict );
                } );

            // An index on each foreign key column lets lookups by multiplier avoid a table scan,
            // including the reference check SQL Server runs when a multiplier row is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_UserGroup_OrganizationContractBillingRateUnitMultiplierId",
                table: "UserGroup",
                column: "OrganizationContractBillingRateUnitMultiplierId" );

            migrationBuilder.CreateIndex(
                name: "IX_IssueWorkLogs_OrganizationContractBillingRateUnitMultiplierId",
                table: "IssueWorkLogs",
                column: "OrganizationContractBillingRateUnitMultiplierId" );

            migrationBuilder.CreateIndex(
                name: "IX_OrganizationContractBillingRateUnitMultiplier_DralaDexId",
                table: "OrganizationContractBillingRateUnitMultiplier",
                column: "DralaDexId" );

            // The foreign keys are added only after the table they reference exists. With no
            // onDelete given, EF Core uses NoAction, so a multiplier row still referenced by a
            // work log or group cannot be deleted.
            migrationBuilder.AddForeignKey(
                name: "FK_IssueWorkLogs_OrganizationContractBillingRateUnitMultiplier_OrganizationContractBillingRateUnitMultiplierId",
                table: "IssueWorkLogs",
                column: "OrganizationContractBillingRateUnitMultiplierId",
                principalTable: "OrganizationContractBillingRateUnitMultiplier",
                principalColumn: "Id" );

            migrationBuilder.AddForeignKey(
                name: "FK_UserGroup_OrganizationContractBillingRateUnitMultiplier_OrganizationContractBillingRateUnitMultiplierId",
                table: "UserGroup",
                column: "OrganizationContractBillingRateUnitMultiplierId",
                principalTable: "OrganizationContractBillingRateUnitMultiplier",
                principalColumn: "Id" );
        }

        /// <inheritdoc />
        protected override void Down( MigrationBuilder migrationBuilder )
        {
            // The foreign keys must go before the table they reference, because SQL Server will
            // not drop a table that is still the target of a foreign key.
            migrationBuilder.DropForeignKey(
                name: "FK_IssueWorkLogs_OrganizationContractBillingRateUnitMultiplier_OrganizationContractBillingRateUnitMultiplierId",
                table: "IssueWorkLogs" );

            migrationBuilder.DropForeignKey(
                name: "FK_UserGroup_OrganizationContractBillingRateUnitMultiplier_OrganizationContractBillingRateUnitMultiplierId",
                table: "UserGroup" );

            // Dropping the table also removes its own primary key, its DralaDex index and its
            // DralaDex foreign key.
            migrationBuilder.DropTable(
                name: "OrganizationContractBillingRateUnitMultiplier" );

            // SQL Server refuses to drop a column that an index still covers, so these indexes are
            // removed before the columns below.
            migrationBuilder.DropIndex(
                name: "IX_UserGroup_OrganizationContractBillingRateUnitMultiplierId",
                table: "UserGroup" );

            migrationBuilder.DropIndex(
                name: "IX_IssueWorkLogs_OrganizationContractBillingRateUnitMultiplierId",
                table: "IssueWorkLogs" );

            migrationBuilder.DropColumn(
                name: "OrganizationContractBillingRateUnitMultiplierId",
                table: "UserGroup" );

            migrationBuilder.DropColumn(
                name: "OrganizationContractBillingRateUnitMultiplierId",
                table: "IssueWorkLogs" );

            // The restored column is NOT NULL, so existing rows need a value. They all get 0, not
            // the multipliers that Up dropped.
            migrationBuilder.AddColumn<decimal>(
                name: "WorkTimeToBillingMultiplier",
                table: "UserGroup",
                type: "decimal(18,2)",
                nullable: false,
                defaultValue: 0m );

            // IssueWorkLogs gets the same restored column, and its existing rows likewise get 0
            // instead of their old values.
            migrationBuilder.AddColumn<decimal>(
                name: "WorkTimeToBillingMultiplier",
                table: "IssueWorkLogs",
                type: "decimal(18,2)",
                nullable: false,
                defaultValue: 0m );
        }
    }
}
