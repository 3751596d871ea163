/*
 * Entity Framework Core migration for PostgreSQL that adds the VDataStoreDeviceBacking table,
 * where each row ties a string DataId and LinkId to one DralaDex row and one VDataStore row. Up
 * creates the table with both foreign keys and then indexes each key column. Down drops the table.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    /// <inheritdoc />
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260511091617_VDataStoreDeviceBackingEF")]
    public class VDataStoreDeviceBackingEF : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Every column is non-nullable. DataId and LinkId are limited to 255 characters, and
            // BackingType is stored as a plain integer.
            migrationBuilder.CreateTable(
                name: "VDataStoreDeviceBacking",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    DataId = table.Column<string>(type: "character varying(255)", maxLength: 255, nullable: false),
                    BackingType = table.Column<int>(type: "integer", nullable: false),
                    LinkId = table.Column<string>(type: "character varying(255)", maxLength: 255, nullable: false),
                    DralaDexId = table.Column<Guid>(type: "uuid", nullable: false),
                    VDataStoreId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_VDataStoreDeviceBacking", x => x.Id);
                    // Restrict blocks deleting a DralaDex row while any backing row still
                    // references it, so its backings must be removed or repointed first.
                    table.ForeignKey(
                        name: "FK_VDataStoreDeviceBacking_DralaDex_DralaDexId",
                        column: x => x.DralaDexId,
                        principalTable: "DralaDex",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    // Unlike the DralaDex key, Cascade means deleting a VDataStore row also
                    // deletes all of its backing rows.
                    table.ForeignKey(
                        name: "FK_VDataStoreDeviceBacking_VDataStore_VDataStoreId",
                        column: x => x.VDataStoreId,
                        principalTable: "VDataStore",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // PostgreSQL does not index foreign key columns on its own. This index serves lookups
            // by DralaDexId and the reference check the Restrict rule runs when a DralaDex row is
            // deleted.
            migrationBuilder.CreateIndex(
                name: "IX_VDataStoreDeviceBacking_DralaDexId",
                table: "VDataStoreDeviceBacking",
                column: "DralaDexId");

            // The index is not unique, so one VDataStore can own many backing rows.
            migrationBuilder.CreateIndex(
                name: "IX_VDataStoreDeviceBacking_VDataStoreId",
                table: "VDataStoreDeviceBacking",
                column: "VDataStoreId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also removes its keys, its indexes and every stored backing row.
            migrationBuilder.DropTable(
                name: "VDataStoreDeviceBacking");
        }
    }
}
