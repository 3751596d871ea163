/*
 * EF Core migration for the PostgreSQL context that adds a LanguageCode to ProtocolRelation and
 * creates a ProtocolTranslation table. Each translation row ties a ProtocolDefinition, a DralaDex
 * row and an optional FileResource to a language code. Up makes these changes and Down reverses
 * them in the opposite order.
 */
#pragma warning disable CS8618
namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    using System;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Migrations;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
    using Pelbefen.DataAccess.Entities.Models;

    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260901081729_Add_ProtocolTranslation")]
    public partial class Add_ProtocolTranslation : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so it needs a default. Every ProtocolRelation row that
            // exists when the migration runs receives 1.
            migrationBuilder.AddColumn<int>(
                name: "LanguageCode",
                table: "ProtocolRelation",
                type: "integer",
                nullable: false,
                defaultValue: 1);

            migrationBuilder.CreateTable(
                name: "ProtocolTranslation",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    ProtocolDefinitionId = table.Column<Guid>(type: "uuid", nullable: false),
                    FileResourceId = table.Column<Guid>(type: "uuid", nullable: true),
                    LanguageCode = table.Column<int>(type: "integer", nullable: false),
                    DralaDexId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ProtocolTranslation", x => x.Id);
                    // FileResourceId is nullable and no onDelete is given, so the action defaults
                    // to NoAction. Deleting a FileResource that a translation still references
                    // fails in the database.
                    table.ForeignKey(
                        name: "FK_ProtocolTranslation_FileResource_FileResourceId",
                        column: x => x.FileResourceId,
                        principalTable: "FileResource",
                        principalColumn: "Id");
                    // With Restrict, a DralaDex row cannot be deleted while any translation points
                    // to it.
                    table.ForeignKey(
                        name: "FK_ProtocolTranslation_DralaDex_DralaDexId",
                        column: x => x.DralaDexId,
                        principalTable: "DralaDex",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    // With Cascade, deleting a ProtocolDefinition also deletes all of its
                    // translations.
                    table.ForeignKey(
                        name: "FK_ProtocolTranslation_ProtocolDefinition_ProtocolDefinitionId",
                        column: x => x.ProtocolDefinitionId,
                        principalTable: "ProtocolDefinition",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Each foreign key column gets its own index, which serves lookups by parent and the
            // checks run when a parent row is deleted.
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
            // Dropping the table also removes its foreign keys and indexes.
            migrationBuilder.DropTable(
                name: "ProtocolTranslation");

            // Any language codes stored on ProtocolRelation rows are lost when the column is
            // dropped.
            migrationBuilder.DropColumn(
                name: "LanguageCode",
                table: "ProtocolRelation");
        }
    }
}
