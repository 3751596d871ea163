/*
 * Creates the PostgreSQL table that stores a link between two network host interfaces, each link
 * belonging to one DralaDex row. Up builds the table with its key, three required foreign keys and
 * an index on each foreign key column, and Down removes the table again. Timestamps are stored
 * without time zone and may be null.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
using Pelbefen.DataAccess.Entities.Models;

#nullable disable

namespace Pelbefen.DataAccess.Entities.Migrations.PostgreSqlMigrations
{
    [DbContext(typeof(PostgreSQLEntityContext))]
    [Migration("20260730120107_NetworkHostInterfaceConnectionEF")]
    public partial class NetworkHostInterfaceConnectionEF : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The referenced DralaDex and NetworkHostInterface tables must already exist when
            // this runs.
            migrationBuilder.CreateTable(
                name: "NetworkHostInterfaceConnection",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    NetworkHostInterface1Id = table.Column<Guid>(type: "uuid", nullable: false),
                    NetworkHostInterface2Id = table.Column<Guid>(type: "uuid", nullable: false),
                    CreatedAt = table.Column<DateTime>(type: "timestamp without time zone", nullable: true),
                    UpdatedAt = table.Column<DateTime>(type: "timestamp without time zone", nullable: true),
                    DralaDexId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    // Id is a uuid with no default set here, so the value must be supplied when a
                    // row is inserted.
                    table.PrimaryKey("PK_NetworkHostInterfaceConnection", x => x.Id);
                    // Restrict means a DralaDex row cannot be deleted while any connection still
                    // points to it, so connections have to be removed first.
                    table.ForeignKey(
                        name: "FK_NetworkHostInterfaceConnection_DralaDex_DralaDexId",
                        column: x => x.DralaDexId,
                        principalTable: "DralaDex",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    // PostgreSQL limits identifiers to 63 bytes, so this constraint name is
                    // shortened, and the next one ends in ~1 to keep the two distinct. Both
                    // interface columns are required, so every row joins exactly two interface
                    // rows.
                    table.ForeignKey(
                        name: "FK_NetworkHostInterfaceConnection_NetworkHostInterface_Network~",
                        column: x => x.NetworkHostInterface1Id,
                        principalTable: "NetworkHostInterface",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    // The same Restrict rule applies here: an interface used on either side of a
                    // connection cannot be deleted until that connection is gone.
                    table.ForeignKey(
                        name: "FK_NetworkHostInterfaceConnection_NetworkHostInterface_Networ~1",
                        column: x => x.NetworkHostInterface2Id,
                        principalTable: "NetworkHostInterface",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // PostgreSQL does not index foreign key columns on its own, so these indexes speed up
            // lookups by owner or interface and the Restrict checks run on delete.
            migrationBuilder.CreateIndex(
                name: "IX_NetworkHostInterfaceConnection_DralaDexId",
                table: "NetworkHostInterfaceConnection",
                column: "DralaDexId");

            migrationBuilder.CreateIndex(
                name: "IX_NetworkHostInterfaceConnection_NetworkHostInterface1Id",
                table: "NetworkHostInterfaceConnection",
                column: "NetworkHostInterface1Id");

            migrationBuilder.CreateIndex(
                name: "IX_NetworkHostInterfaceConnection_NetworkHostInterface2Id",
                table: "NetworkHostInterfaceConnection",
                column: "NetworkHostInterface2Id");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also drops its indexes and constraints and discards every stored
            // connection.
            migrationBuilder.DropTable(
                name: "NetworkHostInterfaceConnection");
        }
    }
}
