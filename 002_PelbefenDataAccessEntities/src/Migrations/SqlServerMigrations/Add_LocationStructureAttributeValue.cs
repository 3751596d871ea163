/*
 * Entity Framework Core migration for the SQL Server context. Up creates a
 * LocationStructureAttributeValue table whose rows belong to a LocationStructure and reference an
 * attribute definition, an optional dictionary value and a DralaDex. It then indexes each of the
 * four foreign-key columns. Down reverses it by dropping the whole table.
 */
#nullable disable
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260529120745_Add_LocationStructureAttributeValue")]
    public partial class Add_LocationStructureAttributeValue : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Value, Price, TEXT and DictionaryValueId are all nullable and no check constraint
            // ties them together, so the schema allows any mix of them to be set. ParentId is an
            // int, so LocationStructure.Id must also be an int for its foreign key to be created.
            // IsSoftDeleted has no default, so every insert must supply it.
            migrationBuilder.CreateTable(
                name: "LocationStructureAttributeValue",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    ParentId = table.Column<int>(type: "int", nullable: false),
                    IsLatest = table.Column<bool>(type: "bit", nullable: true),
                    ValidTo = table.Column<DateTime>(type: "datetime2", nullable: true),
                    Value = table.Column<double>(type: "float", nullable: true),
                    Price = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    TEXT = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    DictionaryValueId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    DefinitionId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    DralaDexId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    IsSoftDeleted = table.Column<int>(type: "int", nullable: false),
                    CreatedByUserId = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    // Id is a client-supplied Guid; nothing here tells the database to generate
                    // it.
                    table.PrimaryKey("PK_LocationStructureAttributeValue", x => x.Id);
                    // With NoAction, SQL Server rejects deleting an AttributeDefinition while any
                    // value row still references it.
                    table.ForeignKey(
                        name: "FK_LocationStructureAttributeValue_AttributeDefinition_DefinitionId",
                        column: x => x.DefinitionId,
                        principalTable: "AttributeDefinition",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.NoAction);
                    // DictionaryValueId is nullable, so this key is checked only on rows where it
                    // is set.
                    table.ForeignKey(
                        name: "FK_LocationStructureAttributeValue_DictionaryValue_DictionaryValueId",
                        column: x => x.DictionaryValueId,
                        principalTable: "DictionaryValue",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.NoAction);
                    // Cascade means deleting a LocationStructure also deletes all of its value
                    // rows.
                    table.ForeignKey(
                        name: "FK_LocationStructureAttributeValue_LocationStructure_ParentId",
                        column: x => x.ParentId,
                        principalTable: "LocationStructure",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Restrict blocks deleting a DralaDex while any value row still points to
                    // it.
                    table.ForeignKey(
                        name: "FK_LocationStructureAttributeValue_DralaDex_DralaDexId",
                        column: x => x.DralaDexId,
                        principalTable: "DralaDex",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // SQL Server does not index foreign-key columns on its own, so this index and the next
            // three are created explicitly.
            migrationBuilder.CreateIndex(
                name: "IX_LocationStructureAttributeValue_DefinitionId",
                table: "LocationStructureAttributeValue",
                column: "DefinitionId");

            // This index also helps the NoAction check find referencing rows when a
            // DictionaryValue is deleted.
            migrationBuilder.CreateIndex(
                name: "IX_LocationStructureAttributeValue_DictionaryValueId",
                table: "LocationStructureAttributeValue",
                column: "DictionaryValueId");

            migrationBuilder.CreateIndex(
                name: "IX_LocationStructureAttributeValue_DralaDexId",
                table: "LocationStructureAttributeValue",
                column: "DralaDexId");

            // The cascade from LocationStructure uses this index to find the child rows it must
            // delete.
            migrationBuilder.CreateIndex(
                name: "IX_LocationStructureAttributeValue_ParentId",
                table: "LocationStructureAttributeValue",
                column: "ParentId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also removes its keys and indexes, so Down needs no separate
            // steps, but all stored values are lost.
            migrationBuilder.DropTable(
                name: "LocationStructureAttributeValue");
        }
    }
}
