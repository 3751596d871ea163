/*
 * Up adds a non-null LanguageCode to ProtocolRelation and creates a ProtocolTranslation table.
 * Each row of that table ties one file resource, an optional DralaDex row and one protocol
 * definition to a language code. Down drops the table first and then the column.
 */
#nullable disable

using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260901082035_Add_ProtocolTranslation")]
    /// <inheritdoc />
    public partial class Add_ProtocolTranslation : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing ProtocolRelation rows get 1, since a non-null column needs a value for
            // every row. Inserts that omit the column also get 1 from the database default.
            migrationBuilder.AddColumn<int>(
                name: "LanguageCode",
                table: "ProtocolRelation",
                type: "int",
                nullable: false,
                defaultValue: 1);

            migrationBuilder.CreateTable(
                name: "ProtocolTranslation",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    FileResourceId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    DralaDexId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    LanguageCode = table.Column<int>(type: "int", nullable: false),
                    ProtocolDefinitionId = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    // No default value is set for Id, so each insert has to supply the Guid.
                    table.PrimaryKey("PK_ProtocolTranslation", x => x.Id);
                    // No onDelete is passed, so EF Core uses NoAction: SQL Server refuses to
                    // delete a FileResource that a translation still references.
                    table.ForeignKey(
                        name: "FK_ProtocolTranslation_FileResource_FileResourceId",
                        column: x => x.FileResourceId,
                        principalTable: "FileResource",
                        principalColumn: "Id");
                    // The column is nullable, so a translation may have no DralaDex. Restrict
                    // blocks deleting a DralaDex that is still referenced.
                    table.ForeignKey(
                        name: "FK_ProtocolTranslation_DralaDex_DralaDexId",
                        column: x => x.DralaDexId,
                        principalTable: "DralaDex",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    // Cascade removes every translation of a ProtocolDefinition when that
                    // definition is deleted.
                    table.ForeignKey(
                        name: "FK_ProtocolTranslation_ProtocolDefinition_ProtocolDefinitionId",
                        column: x => x.ProtocolDefinitionId,
                        principalTable: "ProtocolDefinition",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // SQL Server does not index foreign key columns on its own, so each of the three gets
            // an explicit index.
            migrationBuilder.CreateIndex(
                name: "IX_ProtocolTranslation_FileResourceId",
                table: "ProtocolTranslation",
                column: "FileResourceId");

            migrationBuilder.CreateIndex(
                name: "IX_ProtocolTranslation_DralaDexId",
                table: "ProtocolTranslation",
                column: "DralaDexId");

            migrationBuilder.CreateIndex(
                name: "IX_ProtocolTranslation_ProtocolDefinitionId",
                table: "ProtocolTranslation",
                column: "ProtocolDefinitionId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "ProtocolTranslation");

            // This discards every stored LanguageCode value in ProtocolRelation.
            migrationBuilder.DropColumn(
                name: "LanguageCode",
                table: "ProtocolRelation");
        }
    }
}
