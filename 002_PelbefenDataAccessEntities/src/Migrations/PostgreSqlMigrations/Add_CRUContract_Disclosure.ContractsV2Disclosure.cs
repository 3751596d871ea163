/*
 * Adds four disclosure-related columns to the Contracts_v2 table and links one of them to
 * Documents_v2 with a foreign key. Up adds the columns, then the index and foreign key. Down
 * undoes the same changes in reverse order.
 */
#pragma warning disable CA1814

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    using System.Collections.Generic;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;
    using Pelbefen.DataAccess.Entities.Models;

    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260602123502_Add_CRUContract_Disclosure")]
    public partial class Add_CRUContract_Disclosure : Migration
    {

        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Stored as jsonb and nullable, so existing contracts get null rather than an empty
            // list.
            migrationBuilder.AddColumn<List<string>>(
                name: "Disclosure",
                table: "Contracts_v2",
                type: "jsonb",
                nullable: true);

            // The PostgreSQL column type is set by the type argument, uuid. The column is nullable
            // so contracts without a disclosure document keep null, which still satisfies the
            // foreign key added below.
            migrationBuilder.AddColumn<object>(
                name: "DisclosureDocumentId",
                table: "Contracts_v2",
                type: "uuid",
                nullable: true);

            // The column is non-nullable, so defaultValue fills every existing row with false when
            // the column is added.
            migrationBuilder.AddColumn<bool>(
                name: "IsDisclosureRequired",
                table: "Contracts_v2",
                type: "boolean",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<string>(
                name: "Jurisdiction",
                table: "Contracts_v2",
                type: "text",
                nullable: true);

            // Indexes the foreign key column so joins and lookups by document id can use it.
            migrationBuilder.CreateIndex(
                name: "IX_Contracts_v2_DisclosureDocumentId",
                table: "Contracts_v2",
                column: "DisclosureDocumentId");

            // This must run after the column and index exist, because it references the
            // DisclosureDocumentId column.
            migrationBuilder.AddForeignKey(
                name: "FK_Contracts_v2_Documents_DisclosureDocumentId",
                table: "Contracts_v2",
                column: "DisclosureDocumentId",
                principalTable: "Documents_v2",
                principalColumn: "Id");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The constraint and index are removed before the column they cover, mirroring Up in
            // reverse.
            migrationBuilder.DropForeignKey(
                name: "FK_Contracts_v2_Documents_DisclosureDocumentId",
                table: "Contracts_v2");

            migrationBuilder.DropIndex(
                name: "IX_Contracts_v2_DisclosureDocumentId",
                table: "Contracts_v2");

            // Dropping these columns discards any stored disclosure data, so rolling back cannot
            // be undone by reapplying Up.
            migrationBuilder.DropColumn(
                name: "Disclosure",
                table: "Contracts_v2");

            migrationBuilder.DropColumn(
                name: "DisclosureDocumentId",
                table: "Contracts_v2");

            migrationBuilder.DropColumn(
                name: "IsDisclosureRequired",
                table: "Contracts_v2");

            migrationBuilder.DropColumn(
                name: "Jurisdiction",
                table: "Contracts_v2");
        }
    }
}
#pragma warning restore CA1814
