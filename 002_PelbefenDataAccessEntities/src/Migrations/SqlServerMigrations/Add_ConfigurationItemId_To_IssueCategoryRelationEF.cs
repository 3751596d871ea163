/*
 * Adds an optional ConfigurationItemId column to IssueCategoryRelation, indexes it and links it by
 * foreign key to ConfigurationItem.Id; Down undoes these steps in reverse order.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(Pelbefen.DataAccess.Entities.Models.MSSQLEntityContext))]
    [Migration("20260810132529_Add_ConfigurationItemId_To_IssueCategoryRelationEF")]
    public partial class Add_ConfigurationItemId_To_IssueCategoryRelationEF : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing rows take NULL and need no default value, and a relation may
            // have no configuration item.
            migrationBuilder.AddColumn<Guid>(
                name: "ConfigurationItemId",
                table: "IssueCategoryRelation",
                type: "uniqueidentifier",
                nullable: true);

            // Indexes the new column so that joins and lookups by configuration item need not scan
            // the whole table.
            migrationBuilder.CreateIndex(
                name: "IX_IssueCategoryRelation_ConfigurationItemId",
                table: "IssueCategoryRelation",
                column: "ConfigurationItemId");

            // No delete action is given, so deleting a ConfigurationItem that rows still reference
            // is rejected.
            migrationBuilder.AddForeignKey(
                name: "FK_IssueCategoryRelation_ConfigurationItem_ConfigurationItemId",
                table: "IssueCategoryRelation",
                column: "ConfigurationItemId",
                principalTable: "ConfigurationItem",
                principalColumn: "Id");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The constraint is dropped first because SQL Server will not drop an index or column
            // that a foreign key still uses.
            migrationBuilder.DropForeignKey(
                name: "FK_IssueCategoryRelation_ConfigurationItem_ConfigurationItemId",
                table: "IssueCategoryRelation");

            migrationBuilder.DropIndex(
                name: "IX_IssueCategoryRelation_ConfigurationItemId",
                table: "IssueCategoryRelation");

            // Any stored configuration item links are lost.
            migrationBuilder.DropColumn(
                name: "ConfigurationItemId",
                table: "IssueCategoryRelation");
        }
    }
}
