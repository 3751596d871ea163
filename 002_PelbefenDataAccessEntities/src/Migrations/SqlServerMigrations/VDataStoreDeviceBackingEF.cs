/*
 * Creates the SQL Server table VDataStoreDeviceBacking, which ties rows of VDataStore to rows of
 * DralaDex with an Ordinal and two optional 255-character strings, and indexes both link columns.
 * Down removes the table again.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.SqlServerMigrations
{
    [DbContext(typeof(MSSQLEntityContext))]
    [Migration("20260511091432_VDataStoreDeviceBackingEF")]
    public partial class VDataStoreDeviceBackingEF : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // DeviceId and AssociationPath are the only nullable columns; Ordinal and both link
            // Guids must be present on every row.
            migrationBuilder.CreateTable(
                name: "VDataStoreDeviceBacking",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    DeviceId = table.Column<string>(type: "nvarchar(255)", maxLength: 255, nullable: true),
                    Ordinal = table.Column<int>(type: "int", nullable: false),
                    AssociationPath = table.Column<string>(type: "nvarchar(255)", maxLength: 255, nullable: true),
                    DralaDexId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    VDataStoreId = table.Column<Guid>(type: "uniqueidentifier", nullable: false)
                },
                constraints: table =>
                {
                    // Id has no database default, so each insert must carry its own Guid.
                    table.PrimaryKey("PK_VDataStoreDeviceBacking", x => x.Id);
                    // Restrict means deleting a DralaDex row that still has backing rows
                    // fails, so those rows must be removed or moved first.
                    table.ForeignKey(
                        name: "FK_VDataStoreDeviceBacking_DralaDex_DralaDexId",
                        column: x => x.DralaDexId,
                        principalTable: "DralaDex",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    // Cascade means deleting a VDataStore row silently deletes its backing rows,
                    // unlike the DralaDex link above.
                    table.ForeignKey(
                        name: "FK_VDataStoreDeviceBacking_VDataStore_VDataStoreId",
                        column: x => x.VDataStoreId,
                        principalTable: "VDataStore",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // SQL Server does not index foreign key columns by itself, so this index is what keeps
            // lookups by DralaDexId and the Restrict check on DralaDex deletes from scanning the
            // table.
            migrationBuilder.CreateIndex(
                name: "IX_VDataStoreDeviceBacking_DralaDexId",
                table: "VDataStoreDeviceBacking",
                column: "DralaDexId");

            // Serves loading a store's backing rows and the cascade delete from VDataStore.
            migrationBuilder.CreateIndex(
                name: "IX_VDataStoreDeviceBacking_VDataStoreId",
                table: "VDataStoreDeviceBacking",
                column: "VDataStoreId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table takes its keys and indexes with it, along with all backing rows.
            migrationBuilder.DropTable(
                name: "VDataStoreDeviceBacking");
        }
    }
}
