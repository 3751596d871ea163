/*
 * Links IssueCategoryRelation rows to ConfigurationItem rows in the PostgreSQL schema. Up adds a
 * nullable uuid column, indexes it, then adds a foreign key to ConfigurationItem.Id, and Down
 * undoes these steps in reverse order. The order matters because the key needs the column to exist
 * and must be removed before the column is.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260810132837_Add_ConfigurationItemId_To_IssueCategoryRelationEF")]
    public partial class Add_ConfigurationItemId_To_IssueCategoryRelationEF : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable so existing rows remain valid without a configuration item.
            migrationBuilder.AddColumn<Guid>(
                name: "ConfigurationItemId",
                table: "IssueCategoryRelation",
                type: "uuid",
                nullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_IssueCategoryRelation_ConfigurationItemId",
                table: "IssueCategoryRelation",
                column: "ConfigurationItemId");

            // With NoAction, the database refuses to delete a ConfigurationItem while any relation
            // row still references it, instead of cascading or clearing the column.
            migrationBuilder.AddForeignKey(
                name: "FK_IssueCategoryRelation_ConfigurationItem_ConfigurationItemId",
                table: "IssueCategoryRelation",
                column: "ConfigurationItemId",
                principalTable: "ConfigurationItem",
                principalColumn: "Id",
                onDelete: ReferentialAction.NoAction);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropped first because the constraint depends on the column removed below.
            migrationBuilder.DropForeignKey(
                name: "FK_IssueCategoryRelation_ConfigurationItem_ConfigurationItemId",
                table: "IssueCategoryRelation");

            migrationBuilder.DropIndex(
                name: "IX_IssueCategoryRelation_ConfigurationItemId",
                table: "IssueCategoryRelation");

            // Dropping the column discards any stored configuration item links.
            migrationBuilder.DropColumn(
                name: "ConfigurationItemId",
                table: "IssueCategoryRelation");
        }
    }
}
