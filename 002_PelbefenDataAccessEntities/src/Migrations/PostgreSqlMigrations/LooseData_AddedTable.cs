/*
 * Migration that adds the PostgreSQL table LooseData, which holds key/value rows, each tied to a
 * DralaDex row. Up creates the table before its indexes because the indexes refer to its columns,
 * and Down reverses Up by dropping the table.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260218095909_LooseData_AddedTable")]
    public partial class LooseData_AddedTable : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Value is the only nullable column, and Key is capped at 450 characters.
            migrationBuilder.CreateTable(
                name: "LooseData",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    DralaDexId = table.Column<Guid>(type: "uuid", nullable: false),
                    Key = table.Column<string>(type: "character varying(450)", maxLength: 450, nullable: false),
                    Value = table.Column<string>(type: "text", nullable: true),
                    ParentId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_LooseData", x => x.Id);
                    // Restrict blocks deleting a DralaDex row while LooseData rows still reference
                    // it; ParentId gets no foreign key.
                    table.ForeignKey(
                        name: "FK_LooseData_DralaDex_DralaDexId",
                        column: x => x.DralaDexId,
                        principalTable: "DralaDex",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // Each key may appear once per DralaDex row: a second row with Key "a" for the same
            // DralaDexId is rejected, while "a" under another DralaDexId is allowed.
            migrationBuilder.CreateIndex(
                name: "IX_LooseData_Key_DralaDexId",
                table: "LooseData",
                columns: new[] { "Key", "DralaDexId" },
                unique: true);

            // Serves lookups by DralaDexId alone, which the composite index, led by Key, does not
            // cover.
            migrationBuilder.CreateIndex(
                name: "IX_LooseData_DralaDexId",
                table: "LooseData",
                column: "DralaDexId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also removes its indexes and foreign key.
            migrationBuilder.DropTable(
                name: "LooseData");
        }
    }
}
